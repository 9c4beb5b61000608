internal partial class Module1 {
    /// <summary>
    /// The first eight bytes of self hold the handle. A zero handle means nothing is held, so it is
    /// skipped, and the call still reports Good.
    /// </summary>
    internal static unsafe tagEnumStatusCode ReleaseMainHandle(ClientMain* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            hyy(handle);
        }
        return tagEnumStatusCode.EnumStatusCode_Good;
    }

    /// <summary>
    /// Same pattern as ReleaseMainHandle, but the non-zero handle goes to hyz instead of hyy. The
    /// result is Good whether or not a handle was present.
    /// </summary>
    internal static unsafe tagEnumStatusCode ReleaseSessionHandle(ClientMain* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            hyz(handle);
        }
        return tagEnumStatusCode.EnumStatusCode_Good;
    }

    internal static unsafe void ClearEbBuffer(NativeLayouts.eb* self) {
    }

    internal static unsafe void ClearBxtyBuffer(NativeLayouts.ed._Bxty* self) {
    }

    internal static unsafe ulong GetMaxDcSize(NativeLayouts.dc* self) {
        return 9223372036854775807uL;
    }

    internal static unsafe sbyte* AllocateBytes(NativeLayouts.ee* self, ulong _Count) {
        void* block;
        // Zero is tested first, so neither allocator ever sees a zero-byte request.
        if (_Count == 0) {
            block = null;
        }
        else if (_Count >= 4096) {
            block = hpn(_Count);
        }
        else {
            block = @new(_Count);
        }
        return (sbyte*)block;
    }

    internal static unsafe bool IsSuccess(tagEnumStatusCode res) {
        return ((ulong)res >> 31) != 0;
    }

    /// <summary>
    /// The instance is created on first use by ily. Nothing here serialises two first callers.
    /// </summary>
    internal static unsafe Util* GetUtilInstance() {
        if (chz == null) {
            ily();
        }
        return chz;
    }

    internal static unsafe void DestroyGv(NativeLayouts.gv* self) {
        DestroyHr((NativeLayouts.NativeBlock16Bytes15*)self);
    }

    internal static unsafe void DestroyHa(NativeLayouts.ha* self) {
        DestroyHv((NativeLayouts.NativeBlock16Bytes01*)self);
    }

    internal static unsafe int GetSessionStatus(ClientSessionIF* self) {
        return 0;
    }

    internal static unsafe void DestroyGz(NativeLayouts.gz* self) {
        htk(self);
    }

    internal static unsafe void ReleaseGwHandle(SoftingOPCToolbox5.gw* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            pvy(handle);
        }
    }

    internal static unsafe void DestroyHr(NativeLayouts.NativeBlock16Bytes15* self) {
        hsy((NativeLayouts.hz*)self, (NativeLayouts.ie*)self);
    }

    internal static unsafe void DestroyHc(NativeLayouts.hc* self) {
        htn(self);
    }

    internal static unsafe void DestroyHb(NativeLayouts.hb* self) {
        hto(self);
    }

    internal static unsafe void DestroyHj(NativeLayouts.hj* self) {
        htp(self);
    }

    internal static unsafe void DestroyHg(NativeLayouts.hg* self) {
        htq(self);
    }

    internal static unsafe void DestroyHv(NativeLayouts.NativeBlock16Bytes01* self) {
        htd((NativeLayouts.ib*)self, (NativeLayouts.ig*)self);
    }

    internal static unsafe void DestroyHn(NativeLayouts.hn* self) {
        htt(self);
    }

    internal static unsafe void ReleaseDmHandle(SoftingOPCToolbox5.dm* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            pvy(handle);
        }
    }

    internal static unsafe void ReleaseHmHandle(SoftingOPCToolbox5.hm* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            pvy(handle);
        }
    }

    internal static unsafe void ReleaseHoHandle(SoftingOPCToolbox5.ho* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            pvy(handle);
        }
    }

    internal static unsafe void DestroyGy(NativeLayouts.gy* self) {
        htu(self);
    }

    internal static unsafe void DestroyHd(NativeLayouts.hd* self) {
        htv(self);
    }

    /// <summary>
    /// Each DataValue slot is 112 bytes, counted from the base pointer stored in the first eight
    /// bytes of self. For example, _Pos 3 gives base + 336. _Pos is not range-checked.
    /// </summary>
    internal static unsafe SoftingOPCToolbox5.DataValue* GetDataValueAt(NativeLayouts.hf* self, ulong _Pos) {
        return (SoftingOPCToolbox5.DataValue*)(_Pos * 112 + *(ulong*)self);
    }

    internal static unsafe void DestroyHf(NativeLayouts.hf* self) {
        htw(self);
    }

    internal static unsafe void DestroyHk(NativeLayouts.hk* self) {
        htx(self);
    }

    internal static unsafe void DestroyHh(NativeLayouts.hh* self) {
        hty(self);
    }

    internal static unsafe SoftingOPCToolbox5.Trace* GetTracePointer(SoftingOPCToolbox5.hw* self) {
        return (SoftingOPCToolbox5.Trace*)*(ulong*)self;
    }

    internal static unsafe void ReleaseHwHandle(SoftingOPCToolbox5.hw* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            pvy(handle);
        }
    }

    /// <summary>
    /// Each dc element is 32 bytes from the stored base, so _Pos 2 gives base + 64. No bounds check
    /// is made.
    /// </summary>
    internal static unsafe NativeLayouts.dc* GetDcAt(NativeLayouts.gx* self, ulong _Pos) {
        return (NativeLayouts.dc*)(_Pos * 32 + *(ulong*)self);
    }

    internal static unsafe void DestroyGx(NativeLayouts.gx* self) {
        htz(self);
    }

    internal static unsafe sbyte* GetDcCharPointer(NativeLayouts.dc* self) {
        return hpg((NativeLayouts.ed*)self);
    }

    /// <summary>
    /// Self-assignment returns at once. Without this, hph would clear the source before hpi copies
    /// from it.
    /// </summary>
    internal static unsafe NativeLayouts.dc* AssignDc(NativeLayouts.dc* self, NativeLayouts.dc* _Right) {
        if (self == _Right) {
            return self;
        }

        // The target is cleared before the copy. If this order is reversed, the old contents are
        // overwritten without being released.
        hph(self);
        hpi(self, _Right);
        return self;
    }

    /// <summary>
    /// Only the node pointer is stored. _Plist is accepted but not recorded.
    /// </summary>
    internal static unsafe NativeLayouts.gs* InitGsFromNode(NativeLayouts.gs* self, NativeLayouts.hy* _Pnode, NativeLayouts.hz* _Plist) {
        *(ulong*)self = (ulong)_Pnode;
        return self;
    }

    internal static unsafe NativeLayouts.ht* InitHtFromNode(NativeLayouts.ht* self, NativeLayouts.ia* _Pnode, NativeLayouts.ib* _Plist) {
        *(ulong*)self = (ulong)_Pnode;
        return self;
    }

    internal static unsafe void ReleaseIuBuffer(NativeLayouts.NativeBlock8Bytes13* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            htx((NativeLayouts.hk*)handle);
        }
    }

    /// <summary>
    /// The first word of the block is set to the node returned by hvt. Other code reads that word
    /// as the list head.
    /// </summary>
    internal static unsafe void InitHrSentinel(NativeLayouts.NativeBlock16Bytes15* self) {
        *(ulong*)self = (ulong)hvt((NativeLayouts.ie*)self);
    }

    internal static unsafe void InitHvSentinel(NativeLayouts.NativeBlock16Bytes01* self) {
        *(ulong*)self = (ulong)hvs((NativeLayouts.ig*)self);
    }

    /// <summary>
    /// This is the largest count whose byte size fits in 64 bits at 96 bytes per element:
    /// 18446744073709551615 / 96 = 192153584101141162.
    /// </summary>
    internal static unsafe ulong GetHbMaxCount(NativeLayouts.hb* self) {
        return 192153584101141162uL;
    }

    /// <summary>
    /// The same bound at 208 bytes per element: 18446744073709551615 / 208 = 88686269585142075.
    /// </summary>
    internal static unsafe ulong GetHjMaxCount(NativeLayouts.hj* self) {
        return 88686269585142075uL;
    }

    /// <summary>
    /// The same bound at 88 bytes per element: 18446744073709551615 / 88 = 209622091746699450.
    /// </summary>
    internal static unsafe ulong GetHgMaxCount(NativeLayouts.hg* self) {
        return 209622091746699450uL;
    }

    /// <summary>
    /// The same bound at 8 bytes per element: 18446744073709551615 / 8 = 2305843009213693951.
    /// </summary>
    internal static unsafe ulong GetHnMaxCount(NativeLayouts.hn* self) {
        return 2305843009213693951uL;
    }

    /// <summary>
    /// The same bound at 4 bytes per element: 18446744073709551615 / 4 = 4611686018427387903.
    /// </summary>
    internal static unsafe ulong GetHkMaxCount(NativeLayouts.hk* self) {
        return 4611686018427387903uL;
    }

    internal static unsafe ulong GetHhMaxCount(NativeLayouts.hh* self) {
        return 4611686018427387903uL;
    }

    internal static unsafe void DestroyJa(NativeLayouts.ja* self) {
        hxv((NativeLayouts.iz*)self);
    }

    internal static unsafe void ClearJfBuffer(NativeLayouts.jf* self) {
    }

    /// <summary>
    /// The count is checked before it is multiplied by 48. A count above 384307168202282325 would
    /// wrap the 64-bit byte size to a small number, so hoe is called first.
    /// </summary>
    internal static unsafe NativeLayouts.hy* AllocateHyNodes(NativeLayouts.ie* self, ulong _Count) {
        if (_Count > 384307168202282325uL) {
            hoe();
        }
        // For example, 100 nodes need 4800 bytes, which is at least 4096 and so goes to hpn. 50
        // nodes need 2400 bytes and go to @new.
        ulong byteCount = _Count * 48;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (NativeLayouts.hy*)block;
    }

    /// <summary>
    /// The limit is 18446744073709551615 / 96, so _Count * 96 cannot overflow once the check
    /// passes.
    /// </summary>
    internal static unsafe SoftingOPCToolbox5.BrowseDescription* AllocateBrowseDescriptions(NativeLayouts.il* self, ulong _Count) {
        if (_Count > 192153584101141162uL) {
            hoe();
        }
        ulong byteCount = _Count * 96;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (SoftingOPCToolbox5.BrowseDescription*)block;
    }

    internal static unsafe SoftingOPCToolbox5.WriteValue* AllocateWriteValues(NativeLayouts.im* self, ulong _Count) {
        if (_Count > 88686269585142075uL) {
            hoe();
        }
        ulong byteCount = _Count * 208;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (SoftingOPCToolbox5.WriteValue*)block;
    }

    /// <summary>
    /// At 88 bytes per element, the 4096-byte split falls between 46 elements (4048 bytes) and 47
    /// elements (4136 bytes).
    /// </summary>
    internal static unsafe SoftingOPCToolbox5.ReadValueId* AllocateReadValueIds(NativeLayouts.io* self, ulong _Count) {
        if (_Count > 209622091746699450uL) {
            hoe();
        }
        ulong byteCount = _Count * 88;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (SoftingOPCToolbox5.ReadValueId*)block;
    }

    internal static unsafe NativeLayouts.ia* AllocateIaNodes(NativeLayouts.ig* self, ulong _Count) {
        if (_Count > 192153584101141162uL) {
            hoe();
        }
        ulong byteCount = _Count * 96;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (NativeLayouts.ia*)block;
    }

    internal static unsafe ulong GetHvMaxCount(NativeLayouts.NativeBlock16Bytes01* self) {
        return 192153584101141162uL;
    }

    /// <summary>
    /// Each entry is an 8-byte pointer. 512 entries make exactly 4096 bytes and take the hpn path.
    /// </summary>
    internal static unsafe SoftingOPCToolbox5.ho* AllocateHoPointers(NativeLayouts.ip* self, ulong _Count) {
        if (_Count > 2305843009213693951uL) {
            hoe();
        }
        ulong byteCount = _Count * 8;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (SoftingOPCToolbox5.ho*)block;
    }

    internal static unsafe uint* AllocateUints(NativeLayouts.ir* self, ulong _Count) {
        if (_Count > 4611686018427387903uL) {
            hoe();
        }
        ulong byteCount = _Count * 4;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (uint*)block;
    }

    internal static unsafe void DestroyJj(NativeLayouts.jj* self) {
        hyl((NativeLayouts.ji*)self);
    }

    /// <summary>
    /// The current head word is read first and passed to hyp together with the block viewed as its
    /// allocator.
    /// </summary>
    internal static unsafe NativeLayouts.ia* BuildIaList(NativeLayouts.NativeBlock16Bytes01* self, NativeLayouts.hu* value) {
        long head = *(long*)self;
        return hyp((NativeLayouts.ig*)self, head, value);
    }

    /// <summary>
    /// 18446744073709551615 / 48 = 384307168202282325. This matches the guard in AllocateHyNodes.
    /// </summary>
    internal static unsafe ulong GetHrMaxCount(NativeLayouts.NativeBlock16Bytes15* self) {
        return 384307168202282325uL;
    }

    internal static unsafe tagEnumStatusCode* AllocateTagEnumStatusCodes(NativeLayouts.ih* self, ulong _Count) {
        if (_Count > 4611686018427387903uL) {
            hoe();
        }
        ulong byteCount = _Count * 4;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (tagEnumStatusCode*)block;
    }

    internal static unsafe NativeLayouts.jy* InitJyFromNode(NativeLayouts.jy* self, NativeLayouts.jw* _Pnode, NativeLayouts.ju* _Plist) {
        *(ulong*)self = (ulong)_Pnode;
        return self;
    }

    internal static unsafe ulong GetDkMaxCount(NativeLayouts.dk* self) {
        return 2305843009213693951uL;
    }

    internal static unsafe void DestroyKd(NativeLayouts.kd* self) {
        iax((NativeLayouts.kc*)self);
    }

    internal static unsafe ulong GetJtMaxCount(NativeLayouts.NativeBlock16Bytes30* self) {
        return 209622091746699450uL;
    }

    internal static unsafe NativeLayouts.jw* AllocateJwNodes(NativeLayouts.kb* self, ulong _Count) {
        if (_Count > 209622091746699450uL) {
            hoe();
        }
        ulong byteCount = _Count * 88;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (NativeLayouts.jw*)block;
    }

    internal static unsafe void DestroyKq(NativeLayouts.kq* self) {
        DestroyKw((NativeLayouts.NativeBlock16Bytes10*)self);
    }

    internal static unsafe void DestroyDl(NativeLayouts.dl* self) {
        DestroyKu((NativeLayouts.NativeBlock16Bytes02*)self);
    }

    internal static unsafe void DestroyDk(NativeLayouts.dk* self) {
        idq(self);
    }

    internal static unsafe void DestroyKu(NativeLayouts.NativeBlock16Bytes02* self) {
        idc((NativeLayouts.la*)self, (NativeLayouts.le*)self);
    }

    internal static unsafe void DestroyKw(NativeLayouts.NativeBlock16Bytes10* self) {
        ide((NativeLayouts.ld*)self, (NativeLayouts.lg*)self);
    }

    internal static unsafe void DestroyHl(NativeLayouts.hl* self) {
        idv(self);
    }

    internal static unsafe NativeLayouts.lj* InitLjFromNode(NativeLayouts.lj* self, NativeLayouts.kz* _Pnode, NativeLayouts.la* _Plist) {
        *(ulong*)self = (ulong)_Pnode;
        return self;
    }

    /// <summary>
    /// Same ordering rule as AssignDc: return early on self-assignment, otherwise clear with ibz
    /// before copying with iew.
    /// </summary>
    internal static unsafe NativeLayouts.NativeBlock16Bytes02* AssignKu(NativeLayouts.NativeBlock16Bytes02* self, NativeLayouts.NativeBlock16Bytes02* _Right) {
        if (self == _Right) {
            return self;
        }

        ibz(self);
        iew(self, _Right);
        return self;
    }

    internal static unsafe void InitKuSentinel(NativeLayouts.NativeBlock16Bytes02* self) {
        *(ulong*)self = (ulong)ifx((NativeLayouts.le*)self);
    }

    internal static unsafe void InitKwSentinel(NativeLayouts.NativeBlock16Bytes10* self) {
        *(ulong*)self = (ulong)ify((NativeLayouts.lg*)self);
    }

    internal static unsafe double* AllocateDoubles(NativeLayouts.li* self, ulong _Count) {
        if (_Count > 2305843009213693951uL) {
            hoe();
        }
        ulong byteCount = _Count * 8;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (double*)block;
    }

    /// <summary>
    /// 32 bytes per element. The guard 576460752303423487 equals 18446744073709551615 / 32.
    /// </summary>
    internal static unsafe NativeLayouts.dc* AllocateDcArray(NativeLayouts.hx* self, ulong _Count) {
        if (_Count > 576460752303423487uL) {
            hoe();
        }
        ulong byteCount = _Count * 32;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (NativeLayouts.dc*)block;
    }

    /// <summary>
    /// Builds a flag word from the mode bits. Bit 1 clear starts the result at 4. Bit 2 clear adds
    /// 2. Bit 8 is passed through as 8. Bit 4 maps to 16.
    /// </summary>
    internal static int ToOpenFlags(int _Mode) {
        int flags = 0;
        int initial;
        // For example: mode 0 gives 4 | 2 = 6, mode 1 gives 2, mode 3 gives 0, and mode 12 gives 4
        // | 8 | 16 = 28.
        if ((_Mode & 1) != 0) {
            initial = flags;
        }
        else {
            initial = 4;
        }
        flags = initial;
        if ((_Mode & 2) == 0) {
            flags = flags | 2;
        }
        if ((_Mode & 8) != 0) {
            flags = flags | 8;
        }
        if ((_Mode & 4) != 0) {
            flags = flags | 16;
        }
        return flags;
    }

    internal static unsafe void DestroyLr(NativeLayouts.lr* self) {
        igb((NativeLayouts.lq*)self);
    }

    internal static unsafe ulong GetKuMaxCount(NativeLayouts.NativeBlock16Bytes02* self) {
        return 192153584101141162uL;
    }

    /// <summary>
    /// 18446744073709551615 / 112 = 164703072086692425. This is the same limit AllocateDataValues
    /// checks.
    /// </summary>
    internal static unsafe ulong GetHfMaxCount(NativeLayouts.hf* self) {
        return 164703072086692425uL;
    }

    internal static unsafe ulong GetHlMaxCount(NativeLayouts.hl* self) {
        return 2305843009213693951uL;
    }

    internal static unsafe ulong GetGxMaxCount(NativeLayouts.gx* self) {
        return 576460752303423487uL;
    }

    internal static unsafe NativeLayouts.kz* AllocateKzNodes(NativeLayouts.le* self, ulong _Count) {
        if (_Count > 192153584101141162uL) {
            hoe();
        }
        ulong byteCount = _Count * 96;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (NativeLayouts.kz*)block;
    }

    internal static unsafe NativeLayouts.lc* AllocateLcNodes(NativeLayouts.lg* self, ulong _Count) {
        if (_Count > 209622091746699450uL) {
            hoe();
        }
        ulong byteCount = _Count * 88;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (NativeLayouts.lc*)block;
    }

    internal static unsafe SoftingOPCToolbox5.DataValue* AllocateDataValues(NativeLayouts.iq* self, ulong _Count) {
        if (_Count > 164703072086692425uL) {
            hoe();
        }
        ulong byteCount = _Count * 112;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (SoftingOPCToolbox5.DataValue*)block;
    }

    internal static unsafe void DestroyLz(NativeLayouts.lz* self) {
        ihi((NativeLayouts.ly*)self);
    }

    internal static unsafe NativeLayouts.kz* BuildKzList(NativeLayouts.NativeBlock16Bytes02* self, NativeLayouts.lv* value) {
        long head = *(long*)self;
        return ihm((NativeLayouts.le*)self, head, value);
    }

    internal static unsafe ulong GetKwMaxCount(NativeLayouts.NativeBlock16Bytes10* self) {
        return 209622091746699450uL;
    }

    internal static unsafe void ReleaseMaHandle(NativeLayouts.NativeBlock8Bytes03* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            htw((NativeLayouts.hf*)handle);
        }
    }

    internal static unsafe void AssignMm(NativeLayouts.mm* self, NativeLayouts.mm* _Right) {
        if (self != _Right) {
            iik((NativeLayouts.mo*)self, (NativeLayouts.mo*)_Right);
        }
    }

    internal static unsafe void InitMmFromBytes(NativeLayouts.mm* self, byte* _Val) {
        iih(self, _Val);
    }

    internal static unsafe void ClearMm(NativeLayouts.mm* self) {
        iil(self);
    }

    internal static unsafe void AssignDcIfDifferent(NativeLayouts.dc* self, NativeLayouts.dc* _Right) {
        if (self != _Right) {
            iim(self, _Right);
        }
    }

    /// <summary>
    /// The return value is the end of the written range in the destination, _Dest + (_Last -
    /// _First). For 10 source bytes it is _Dest + 10. _Al is not used.
    /// </summary>
    internal static unsafe byte* CopyBytesToDest(byte* _First, byte* _Last, byte* _Dest, NativeLayouts.mn* _Al) {
        iiv(_First, _Last, _Dest);
        return _Last - _First + _Dest;
    }

    internal static unsafe ulong GetMmMaxSize(NativeLayouts.mm* self) {
        return 9223372036854775807uL;
    }

    /// <summary>
    /// Byte-sized twin of AllocateBytes, with the same null-for-zero and 4096 split.
    /// </summary>
    internal static unsafe byte* AllocateByteBuffer(NativeLayouts.mn* self, ulong _Count) {
        void* block;
        if (_Count == 0) {
            block = null;
        }
        else if (_Count >= 4096) {
            block = hpn(_Count);
        }
        else {
            block = @new(_Count);
        }
        return (byte*)block;
    }

    /// <summary>
    /// This is true only when SetEvent returns exactly 1. Any other nonzero value also counts as
    /// failure here.
    /// </summary>
    internal static unsafe bool SetEventSignal(Utilities.Event* self) {
        return 1 == SetEvent(*(long*)self);
    }

    /// <summary>
    /// This is true only when the wait returns 0, the signalled result of WaitForSingleObject. A
    /// timeout or failure gives false.
    /// </summary>
    internal static unsafe bool WaitEventTimeout(Utilities.Event* self, uint timeout) {
        return 0 == WaitForSingleObject(*(long*)self, timeout);
    }

    /// <summary>
    /// The message is raised only when ijd admits this eventId and throttleKey within
    /// throttleMilliseconds. Otherwise it is dropped silently, not queued.
    /// </summary>
    internal static unsafe void RaiseThrottledEvent(ushort eventType, uint eventId, NativeLayouts.dc* message, uint throttleMilliseconds, NativeLayouts.dc* throttleKey) {
        if (ijd(eventId, throttleMilliseconds, throttleKey)) {
            ijf(eventType, eventId, message);
        }
    }

    internal static unsafe void UnlockMutex(NativeLayouts.dn* self) {
        _Mtx_unlock(*(long*)self);
    }

    internal static unsafe NativeLayouts.nb* InitNbFromNode(NativeLayouts.nb* self, NativeLayouts.mx* _Pnode, NativeLayouts.my* _Plist) {
        *(ulong*)self = (ulong)_Pnode;
        return self;
    }

    internal static unsafe void InitMwSentinel(NativeLayouts.NativeBlock16Bytes46* self) {
        *(ulong*)self = (ulong)ijw((NativeLayouts.mz*)self);
    }

    internal static unsafe void DestroyNg(NativeLayouts.ng* self) {
        ijx((NativeLayouts.nf*)self);
    }

    /// <summary>
    /// 18446744073709551615 / 72 = 256204778801521550. This matches the 72-byte node size in
    /// AllocateMxNodes.
    /// </summary>
    internal static unsafe ulong GetMwMaxCount(NativeLayouts.NativeBlock16Bytes46* self) {
        return 256204778801521550uL;
    }

    internal static unsafe NativeLayouts.mx* AllocateMxNodes(NativeLayouts.mz* self, ulong _Count) {
        if (_Count > 256204778801521550uL) {
            hoe();
        }
        ulong byteCount = _Count * 72;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (NativeLayouts.mx*)block;
    }

    /// <summary>
    /// This waits on the shared event cdy, not on anything in self. The outcome of the wait is
    /// discarded.
    /// </summary>
    internal static unsafe void WaitOneShot(OneShotMethod* self, uint ms) {
        WaitEventTimeout(cdy, ms);
    }

    internal static unsafe void DestroyNj(NativeLayouts.nj* self) {
        iko(self);
    }

    /// <summary>
    /// 18446744073709551615 / 24 = 768614336404564650. This matches AllocateTMethodData.
    /// </summary>
    internal static unsafe ulong GetNjMaxCount(NativeLayouts.nj* self) {
        return 768614336404564650uL;
    }

    internal static unsafe tMethodData* AllocateTMethodData(NativeLayouts.nl* self, ulong _Count) {
        if (_Count > 768614336404564650uL) {
            hoe();
        }
        ulong byteCount = _Count * 24;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (tMethodData*)block;
    }

    /// <summary>
    /// The instance is created only once, on the first call. Later calls reuse it.
    /// </summary>
    internal static unsafe void EnsurePasswordEncrypter() {
        if (cek == null) {
            cek = (PasswordEncrypter*)@new(1);
        }
    }

    internal static unsafe void DestroyOx(NativeLayouts.ox* self) {
        DestroyPs((NativeLayouts.NativeBlock16Bytes39*)self);
    }

    internal static unsafe void DestroyPa(NativeLayouts.pa* self) {
        DestroyPm((NativeLayouts.NativeBlock16Bytes33*)self);
    }

    /// <summary>
    /// The Util instance is created on demand, as in GetUtilInstance, before the argument is handed
    /// to ilx.
    /// </summary>
    internal static unsafe void PostToUtilQueue(void* argument) {
        if (chz == null) {
            ily();
        }
        ilx(chz, argument);
    }

    internal static unsafe bool EqualsCString(NativeLayouts.dc* _Left, sbyte* _Right) {
        return ipn(_Left, _Right);
    }

    internal static unsafe void DestroyPm(NativeLayouts.NativeBlock16Bytes33* self) {
        ioo((NativeLayouts.pu*)self, (NativeLayouts.px*)self);
    }

    internal static unsafe void DestroyPo(NativeLayouts.NativeBlock16Bytes32* self) {
        ioq((NativeLayouts.pw*)self, (NativeLayouts.py*)self);
    }

    internal static unsafe SoftingOPCToolbox5.Server.AddressSpaceRoot* GetAddressSpaceRoot(SoftingOPCToolbox5.PoolBlock* self) {
        return (SoftingOPCToolbox5.Server.AddressSpaceRoot*)*(ulong*)self;
    }

    internal static unsafe void ReleasePbHandle(SoftingOPCToolbox5.PoolBlock* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            pvy(handle);
        }
    }

    internal static unsafe void ReleasePfHandle(SoftingOPCToolbox5.PoolFrame* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            pvy(handle);
        }
    }

    internal static unsafe void DestroyPs(NativeLayouts.NativeBlock16Bytes39* self) {
        ios((NativeLayouts.qc*)self, (NativeLayouts.qd*)self);
    }

    internal static unsafe void DestroyOw(NativeLayouts.ow* self) {
        ipe(self);
    }

    internal static unsafe SoftingOPCToolbox5.Server.Variable* GetVariable(SoftingOPCToolbox5.ou* self) {
        return (SoftingOPCToolbox5.Server.Variable*)*(ulong*)self;
    }

    internal static unsafe void ReleaseOuHandle(SoftingOPCToolbox5.ou* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            pvy(handle);
        }
    }

    internal static unsafe void ReleaseOtHandle(SoftingOPCToolbox5.ot* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            pvy(handle);
        }
    }

    internal static unsafe SoftingOPCToolbox5.Server.BaseNode* GetBaseNode(SoftingOPCToolbox5.os* self) {
        return (SoftingOPCToolbox5.Server.BaseNode*)*(ulong*)self;
    }

    internal static unsafe void ReleaseOsHandle(SoftingOPCToolbox5.os* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            pvy(handle);
        }
    }

    internal static unsafe void DestroyJn(NativeLayouts.jn* self) {
        ipg(self);
    }

    internal static unsafe void ReleaseOvHandle(SoftingOPCToolbox5.ov* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            pvy(handle);
        }
    }

    internal static unsafe NativeLayouts.nw* CreateNwFromDc(NativeLayouts.dc* self, NativeLayouts.nw* result) {
        *(ulong*)result = (ulong)tqi((NativeLayouts.ed*)self);
        return result;
    }

    internal static unsafe void ClearEa(NativeLayouts.ea* self) {
    }

    internal static unsafe NativeLayouts.qg* InitQgFromNode(NativeLayouts.qg* self, NativeLayouts.pt* _Pnode, NativeLayouts.pu* _Plist) {
        *(ulong*)self = (ulong)_Pnode;
        return self;
    }

    internal static unsafe NativeLayouts.qh* InitQhFromNode(NativeLayouts.qh* self, NativeLayouts.pv* _Pnode, NativeLayouts.pw* _Plist) {
        *(ulong*)self = (ulong)_Pnode;
        return self;
    }

    internal static unsafe NativeLayouts.pp* InitPpFromField(NativeLayouts.pp* self, SoftingOPCToolbox5.StructureField* _Parg, NativeLayouts._Container_base0* _Pvector) {
        *(ulong*)self = (ulong)_Parg;
        return self;
    }

    internal static unsafe void ClearBxtyCache(NativeLayouts.ec._Bxty* self) {
    }

    internal static unsafe NativeLayouts.ok* InitOkFromString(NativeLayouts.ok* self, sbyte* _Parg, NativeLayouts._Container_base0* _Pstring) {
        *(ulong*)self = (ulong)_Parg;
        return self;
    }

    internal static unsafe void DestroySentry(NativeLayouts.dw.sentry* self) {
        iqx((NativeLayouts.dw._Sentry_base*)self);
    }

    internal static unsafe void InitPmSentinel(NativeLayouts.NativeBlock16Bytes33* self) {
        *(ulong*)self = (ulong)iro((NativeLayouts.px*)self);
    }

    internal static unsafe void InitPoSentinel(NativeLayouts.NativeBlock16Bytes32* self) {
        *(ulong*)self = (ulong)irp((NativeLayouts.py*)self);
    }

    internal static unsafe void ReleaseQwHandle(NativeLayouts.NativeBlock8Bytes09* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            ipg((NativeLayouts.jn*)handle);
        }
    }

    internal static unsafe void InitPrSentinel(NativeLayouts.NativeBlock16Bytes40* self) {
        *(ulong*)self = (ulong)irq((NativeLayouts.qa*)self);
    }

    internal static unsafe void InitPsSentinel(NativeLayouts.NativeBlock16Bytes39* self) {
        *(ulong*)self = (ulong)irr((NativeLayouts.qd*)self);
    }

    /// <summary>
    /// This is one less than the dc and mm size limits of 9223372036854775807.
    /// </summary>
    internal static unsafe ulong GetDdMaxCount(NativeLayouts.dd* self) {
        return 9223372036854775806uL;
    }

    internal static unsafe void DestroyQx(NativeLayouts.qx* self) {
        irx((NativeLayouts.qu*)self);
    }

    internal static unsafe void DestroyQy(NativeLayouts.qy* self) {
        irw((NativeLayouts.qt*)self);
    }

    internal static unsafe ulong GetPrMaxCount(NativeLayouts.NativeBlock16Bytes40* self) {
        return 256204778801521550uL;
    }

    internal static unsafe ulong GetPsMaxCount(NativeLayouts.NativeBlock16Bytes39* self) {
        return 256204778801521550uL;
    }

    internal static unsafe ulong GetJnMaxCount(NativeLayouts.jn* self) {
        return 576460752303423487uL;
    }

    internal static unsafe void DestroyRg(NativeLayouts.rg* self) {
        isu((NativeLayouts.rf*)self);
    }

    internal static unsafe void DestroyRh(NativeLayouts.rh* self) {
        ist((NativeLayouts.re*)self);
    }

    internal static unsafe NativeLayouts.pt* AllocatePtNodes(NativeLayouts.px* self, ulong _Count) {
        if (_Count > 192153584101141162uL) {
            hoe();
        }
        ulong byteCount = _Count * 96;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (NativeLayouts.pt*)block;
    }

    internal static unsafe ulong GetPmMaxCount(NativeLayouts.NativeBlock16Bytes33* self) {
        return 192153584101141162uL;
    }

    internal static unsafe NativeLayouts.pv* AllocatePvNodes(NativeLayouts.py* self, ulong _Count) {
        if (_Count > 100254043878856258uL) {
            hoe();
        }
        ulong byteCount = _Count * 184;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (NativeLayouts.pv*)block;
    }

    internal static unsafe ulong GetPoMaxCount(NativeLayouts.NativeBlock16Bytes32* self) {
        return 100254043878856258uL;
    }

    internal static unsafe NativeLayouts.qm* AllocateQmNodes(NativeLayouts.qa* self, ulong _Count) {
        if (_Count > 256204778801521550uL) {
            hoe();
        }
        ulong byteCount = _Count * 72;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (NativeLayouts.qm*)block;
    }

    internal static unsafe NativeLayouts.qq* AllocateQqNodes(NativeLayouts.qd* self, ulong _Count) {
        if (_Count > 256204778801521550uL) {
            hoe();
        }
        ulong byteCount = _Count * 72;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (NativeLayouts.qq*)block;
    }

    internal static unsafe SoftingOPCToolbox5.Value* AllocateValues(NativeLayouts.qf* self, ulong _Count) {
        if (_Count > 576460752303423487uL) {
            hoe();
        }
        ulong byteCount = _Count * 32;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (SoftingOPCToolbox5.Value*)block;
    }

    /// <summary>
    /// Two bytes per char. The guard 9223372036854775807 keeps _Count * 2 within 64 bits.
    /// </summary>
    internal static unsafe char* AllocateChars(NativeLayouts.ef* self, ulong _Count) {
        if (_Count > 9223372036854775807uL) {
            hoe();
        }
        ulong byteCount = _Count * 2;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (char*)block;
    }

    /// <summary>
    /// Only the handle stored in pApp is released. self is not read.
    /// </summary>
    internal static unsafe void ReleaseOpcUaApp(OpcUa* self, SoftingOPCToolbox5.gw* pApp) {
        ulong handle = *(ulong*)pApp;
        if (handle != 0) {
            pvy(handle);
        }
    }

    /// <summary>
    /// The node found by iuc for _Keyval is stored in the first word of result, and result is
    /// returned for chaining.
    /// </summary>
    internal static unsafe NativeLayouts.sz* BuildSzFromKey(NativeLayouts.NativeBlock16Bytes42* self, NativeLayouts.sz* result, NativeLayouts.dc* _Keyval) {
        *(ulong*)result = (ulong)iuc(self, _Keyval);
        return result;
    }

    internal static unsafe void ReleaseTxHandle(SoftingOPCToolbox5.tx* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            pvy(handle);
        }
    }

    internal static unsafe NativeLayouts.uj* InitUjFromNode(NativeLayouts.uj* self, NativeLayouts.ty* _Pnode, NativeLayouts.tz* _Plist) {
        *(ulong*)self = (ulong)_Pnode;
        return self;
    }

    internal static unsafe NativeLayouts.um* InitUmFromNode(NativeLayouts.um* self, NativeLayouts.ue* _Pnode, NativeLayouts.uf* _Plist) {
        *(ulong*)self = (ulong)_Pnode;
        return self;
    }

    internal static unsafe void DestroyVn(NativeLayouts.vn* self) {
        ive((NativeLayouts.vk*)self);
    }

    internal static unsafe void DestroyTb(NativeLayouts.tb* self) {
        DestroyTw((NativeLayouts.NativeBlock16Bytes38*)self);
    }

    internal static unsafe ulong GetThMaxCount(NativeLayouts.NativeBlock16Bytes42* self) {
        return 209622091746699450uL;
    }

    internal static unsafe void DestroyVp(NativeLayouts.vp* self) {
        ivt(self);
    }

    internal static unsafe void DestroyTw(NativeLayouts.NativeBlock16Bytes38* self) {
        ivr((NativeLayouts.uf*)self, (NativeLayouts.ux*)self);
    }

    internal static unsafe void ReleaseVqHandle(NativeLayouts.NativeBlock8Bytes21* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            htz((NativeLayouts.gx*)handle);
        }
    }

    internal static unsafe NativeLayouts.ue* BuildUeList(NativeLayouts.NativeBlock16Bytes38* self, NativeLayouts.tv* value) {
        long head = *(long*)self;
        return ivu((NativeLayouts.ux*)self, head, value);
    }

    internal static unsafe NativeLayouts.ty* AllocateTyNodes(NativeLayouts.vd* self, ulong _Count) {
        if (_Count > 209622091746699450uL) {
            hoe();
        }
        ulong byteCount = _Count * 88;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (NativeLayouts.ty*)block;
    }

    internal static unsafe void ReleaseVuHandle(NativeLayouts.NativeBlock8Bytes23* self) {
        ulong handle = *(ulong*)self;
        if (handle != 0) {
            ivt((NativeLayouts.vp*)handle);
        }
    }

    internal static unsafe NativeLayouts.ue* AllocateUeNodes(NativeLayouts.ux* self, ulong _Count) {
        if (_Count > 192153584101141162uL) {
            hoe();
        }
        ulong byteCount = _Count * 96;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (NativeLayouts.ue*)block;
    }

    internal static unsafe ulong GetVpMaxCount(NativeLayouts.vp* self) {
        return 384307168202282325uL;
    }

    internal static unsafe tFilterInfo* AllocateFilterInfos(NativeLayouts.vr* self, ulong _Count) {
        if (_Count > 384307168202282325uL) {
            hoe();
        }
        ulong byteCount = _Count * 48;
        void* block;
        if (byteCount == 0) {
            block = null;
        }
        else if (byteCount >= 4096) {
            block = hpn(byteCount);
        }
        else {
            block = @new(byteCount);
        }
        return (tFilterInfo*)block;
    }

    internal static unsafe void DestroyXm(NativeLayouts.xm* self) {
        jbf((NativeLayouts.xs*)self);
    }

    internal static unsafe void DestroyServerDataTableJson(ServerDataTableJson* self) {
        mrr((ServerDataTable*)self);
    }

    internal static unsafe void DestroyServerEventManagerJson(ServerEventManagerJson* self) {
        ngj((ServerEventManager*)self);
    }

    internal static unsafe void DestroyServerMethodManagerJson(ServerMethodManagerJson* self) {
        nou((ServerMethodManager*)self);
    }

    /// <summary>
    /// Allocates 48 bytes and constructs the endpoint in place with jvc. If jvc throws, constructed
    /// stays false and the finally block returns the 48 bytes with delete, so the raw memory is not
    /// leaked.
    /// </summary>
    internal static unsafe SoftingOPCToolbox5.Server.Endpoint* CreateServerEndpoint(OpcUaCreator* self, void* otbHandle) {
        ExServerEndpoint* memory = (ExServerEndpoint*)@new(48);
        bool constructed = false;
        ExServerEndpoint* endpoint;
        try {
            // A null block from @new yields a null endpoint instead of a construction attempt. It
            // is marked constructed so that finally does not delete null.
            if (memory != null) {
                endpoint = jvc(memory, otbHandle);
                constructed = true;
            }
            else {
                endpoint = null;
                constructed = true;
            }
        }
        finally {
            if (!constructed) {
                // The size passed to delete must match the 48 used in @new above.
                delete((void*)memory, 48);
            }
        }
        return (SoftingOPCToolbox5.Server.Endpoint*)endpoint;
    }

    /// <summary>
    /// This is the negation of jbz applied to the two json values.
    /// </summary>
    internal static unsafe bool NotEqualJson(NativeLayouts.xr* _Left, NativeLayouts.xr* _Right) {
        return !jbz((nlohmann.json_abi_v3_12_0.detail.xw*)_Left, (nlohmann.json_abi_v3_12_0.detail.xw*)_Right);
    }

    internal static unsafe void DestroyXs(NativeLayouts.xs* self) {
        jbf(self);
    }

    internal static unsafe void ClearXy(NativeLayouts.xy* self) {
    }

    internal static unsafe void DestroyYd(NativeLayouts.yd* self) {
        jdp(self);
    }

    internal static unsafe void ClearYf(NativeLayouts.yf* self) {
    }

    internal static unsafe void DestroyYm(NativeLayouts.ym* self) {
        jez(self);
    }
}
