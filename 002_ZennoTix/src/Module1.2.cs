/*
 * Memory and lifetime helpers for native-layout blocks, plus a few status and server-callback
 * routines, all working only through pointers passed in with no shared state. The allocators check
 * a count limit, multiply by a fixed element size, and route the byte count to null, hpn or @new
 * by size; the MaxSize methods return matching count limits. The Free*Buffer methods read a
 * pointer from the first 8 bytes of a block and release it only when nonzero, while the Destroy*
 * and Init* methods recast a block and forward it to a worker, or store a worker's result in that
 * same first slot. IsSuccessStatus and ClearStatusSeverity read status codes; MoveOrCopyFile,
 * InvokeMethod and GenerateFileForRead return fixed codes.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1 {
	/// <summary>
	/// Shared allocator pattern: the limit 768614336404564650 is the largest count whose product
	/// with 24 stays below 2^64 (768614336404564650 * 24 = 18446744073709551600), so counts above
	/// it reach hoe before the multiply at the next step.
	/// </summary>
	internal static unsafe NativeLayouts.ya* Allocate24ByteArray (NativeLayouts.yc *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 768614336404564650ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 24;
		void* _Ptr;
		// Zero bytes gives null without calling an allocator, 4096 bytes or more go to hpn, and
		// anything smaller goes to @new. Example: 170 elements is 4080 bytes and goes to @new; 171
		// elements is 4104 bytes and goes to hpn.
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((NativeLayouts.ya*)_Ptr);
	}
	/// <summary>
	/// Views the rj block as hh for hty; ReleaseZaBuffer and FreeAdnBuffer also end in hty.
	/// </summary>
	internal static unsafe void ReleaseStateHeader (NativeLayouts.rj *self)
	{
		hty(((NativeLayouts.hh *)self));
	}
	internal static unsafe void ReleaseUzBuffer (NativeLayouts.uz *self)
	{
		jfg(((NativeLayouts.uy *)self));
	}
	/// <summary>
	/// jjl gets the pointer exactly as passed, null included, whereas FreeAahBuffer reads a stored
	/// pointer and calls jjl only when it is nonzero.
	/// </summary>
	internal static unsafe void FreeYaBuffer (NativeLayouts.ya *self)
	{	// deallocate pointer
		jjl(self);
	}
	internal static unsafe void ReleaseZaBuffer (NativeLayouts.za *self)
	{
		hty(((NativeLayouts.hh *)self));
	}
	/// <summary>
	/// 2305843009213693951 (2^61 − 1) equals the count limit of the 8-byte pointer allocators
	/// below; MaxSizeTi, Tn, To, Tt, Ym, Adt, Aeo, Afk and Agj return the same value.
	/// </summary>
	internal static unsafe ulong MaxSizeDi (NativeLayouts.di *self)
	{	// return maximum array length
		return 2305843009213693951ul;
	}
	internal static unsafe ulong MaxSizeTi (NativeLayouts.ti *self)
	{	// return maximum array length
		return 2305843009213693951ul;
	}
	internal static unsafe ulong MaxSizeTn (NativeLayouts.tn *self)
	{	// return maximum array length
		return 2305843009213693951ul;
	}
	internal static unsafe ulong MaxSizeTo (NativeLayouts.to *self)
	{	// return maximum array length
		return 2305843009213693951ul;
	}
	/// <summary>
	/// Equals the count limit in AllocateUs72, the largest count of 72-byte elements whose size
	/// fits in 64 bits.
	/// </summary>
	internal static unsafe ulong MaxSizeTp (NativeLayouts.NativeBlock16Bytes47 *self)
	{	// return maximum array length
		return 256204778801521550ul;
	}
	internal static unsafe ulong MaxSizeTt (NativeLayouts.tt *self)
	{	// return maximum array length
		return 2305843009213693951ul;
	}
	internal static unsafe void ReleaseVmBuffer (NativeLayouts.vm *self)
	{	// destroy a vector of non-trivial objects
		ivf(((NativeLayouts.vl *)self));
	}
	/// <summary>
	/// Returns true when no BOM is present or a full three-character UTF-8 BOM was consumed, and
	/// false when the input starts like a BOM but does not finish it.
	/// </summary>
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool ConsumeUtf8Bom (nlohmann.json_abi_v3_12_0.detail.xz *self)
	{	// skip bom and return true if getting was successful
		int _Ret;
		// 239, 187, 191 are the UTF-8 byte order mark; because && short-circuits, a second
		// character other than 187 stops the test before a third one is read.
		if (jlj(self) == 239)
		{	// first bom char, test for UTF-8
			if (jlj(self) == 187 && jlj(self) == 191)
				_Ret = 1;
			else
				_Ret = 0;

			return ((_Ret != 0));
		}
		else
		{	// put back
			// Only the non-BOM path calls jli; a partial BOM returns false without calling it.
			jli(self);
			return (true);
		}
	}
	/// <summary>
	/// Stores _Parg in the first 8 bytes and ignores _Pvector; returning self lets the call sit
	/// inside an expression.
	/// </summary>
	internal static unsafe NativeLayouts.wt * InitVectorIterator (NativeLayouts.wt *self, nlohmann.json_abi_v3_12_0.xq *_Parg, NativeLayouts._Container_base0 *_Pvector)
	{	// construct iterator from pointer _Parg
		*(nlohmann.json_abi_v3_12_0.xq **)self = _Parg;

		return (self);
	}
	/// <summary>
	/// Same shape as InitVectorIterator: only _Pnode is stored, and _Plist is unused.
	/// </summary>
	internal static unsafe NativeLayouts.wp * InitListIterator (NativeLayouts.wp *self, NativeLayouts.zc *_Pnode, NativeLayouts.yq *_Plist)
	{	// construct list const_iterator from pointer _Pnode
		*(NativeLayouts.zc **)self = _Pnode;

		return (self);
	}
	/// <summary>
	/// One block is passed twice, once as yq and once as zi, so jla sees both views of the same
	/// memory.
	/// </summary>
	internal static unsafe void DestroyList (NativeLayouts.NativeBlock16Bytes37 *self)
	{
		jla((NativeLayouts.yq *)self, (NativeLayouts.zi *)self);
	}
	/// <summary>
	/// 1152921504606846975 (2^60 − 1) is the count limit used by AllocateYv16 and
	/// AllocateJsonTokens16 for 16-byte elements.
	/// </summary>
	internal static unsafe ulong MaxSizeYa (NativeLayouts.ya *self)
	{	// return maximum array length
		return 1152921504606846975ul;
	}
	/// <summary>
	/// Reads only the first byte of the entry; tag 1 or 2 yields true, while 0 or any value of 3
	/// and above yields false.
	/// </summary>
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool IsBooleanToken (nlohmann.json_abi_v3_12_0.xq *self)
	{	// return true only if the type tag is 2 or 1
		byte _Type = *(byte *)self;
		return (_Type == 2 || _Type == 1);
	}
	internal static unsafe ClientSessionThread * * AllocateClientSessionThreads (NativeLayouts.ek *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 2305843009213693951ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 8;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((ClientSessionThread**)_Ptr);
	}
	/// <summary>
	/// Same 8-byte pointer allocation as AllocateClientSessionThreads, with the 2^61 − 1 count
	/// limit.
	/// </summary>
	internal static unsafe ServerAddressSpace * * AllocateServerAddressSpaces (NativeLayouts.ve *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 2305843009213693951ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 8;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((ServerAddressSpace**)_Ptr);
	}
	/// <summary>
	/// Same 8-byte pointer allocation with the same limit and size routing.
	/// </summary>
	internal static unsafe ServerDataHistoricalThread * * AllocateServerDataHistoricalThreads (NativeLayouts.vf *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 2305843009213693951ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 8;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((ServerDataHistoricalThread**)_Ptr);
	}
	internal static unsafe ServerDataThread * * AllocateServerDataThreads (NativeLayouts.vg *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 2305843009213693951ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 8;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((ServerDataThread**)_Ptr);
	}
	/// <summary>
	/// Same 8-byte pointer allocation with the 2^61 − 1 count limit.
	/// </summary>
	internal static unsafe ServerDataFilterProcess * * AllocateServerDataFilterProcesses (NativeLayouts.vi *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 2305843009213693951ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 8;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((ServerDataFilterProcess**)_Ptr);
	}
	/// <summary>
	/// 192153584101141162 is the count limit for 96-byte elements, the same value AllocateAbk96 and
	/// AllocateArguments check.
	/// </summary>
	internal static unsafe ulong MaxSizeTw (NativeLayouts.NativeBlock16Bytes38 *self)
	{	// return maximum array length
		return 192153584101141162ul;
	}
	internal static unsafe nlohmann.json_abi_v3_12_0.yx * AllocateJsonNodes40 (NativeLayouts.yw *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 461168601842738790ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 40;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((nlohmann.json_abi_v3_12_0.yx*)_Ptr);
	}
	internal static unsafe NativeLayouts.yv * AllocateYv16 (NativeLayouts.yu *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 1152921504606846975ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 16;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((NativeLayouts.yv*)_Ptr);
	}
	/// <summary>
	/// Equals the AllocateZcNodes limit for 80-byte nodes; DestroyList, AssignListSentinel and
	/// BuildList view this same block type as zi, which is the allocator type AllocateZcNodes
	/// takes.
	/// </summary>
	internal static unsafe ulong MaxSizeYe (NativeLayouts.NativeBlock16Bytes37 *self)
	{	// return maximum array length
		return 230584300921369395ul;
	}
	/// <summary>
	/// 16-byte entries; IsBooleanToken reads the first byte of an entry of this type.
	/// </summary>
	internal static unsafe nlohmann.json_abi_v3_12_0.xq * AllocateJsonTokens16 (NativeLayouts.yt *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 1152921504606846975ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 16;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((nlohmann.json_abi_v3_12_0.xq*)_Ptr);
	}
	internal static unsafe NativeLayouts.us * AllocateUs72 (NativeLayouts.uu *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 256204778801521550ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 72;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((NativeLayouts.us*)_Ptr);
	}
	internal static unsafe NativeLayouts.dc * AllocateDc32 (NativeLayouts.hx *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 576460752303423487ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 32;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((NativeLayouts.dc*)_Ptr);
	}
	/// <summary>
	/// Recasts to zy and forwards to jog.
	/// </summary>
	internal static unsafe void DestroyAaa (NativeLayouts.aaa *self)
	{
		jog(((NativeLayouts.zy *)self));
	}
	internal static unsafe ulong MaxSizeYm (NativeLayouts.ym *self)
	{	// return maximum array length
		return 2305843009213693951ul;
	}
	/// <summary>
	/// Slots of 8 bytes, each holding an xq pointer, under the 2^61 − 1 count limit.
	/// </summary>
	internal static unsafe nlohmann.json_abi_v3_12_0.xq * * AllocateJsonPointers (NativeLayouts.ze *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 2305843009213693951ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 8;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((nlohmann.json_abi_v3_12_0.xq**)_Ptr);
	}
	/// <summary>
	/// Overwrites the first 8 bytes with jpd's result, computed from the same block viewed as zi;
	/// BuildList later reads that same slot as _Oldstorage.
	/// </summary>
	internal static unsafe void AssignListSentinel (NativeLayouts.NativeBlock16Bytes37 *self)
	{	// store the sentinel node
		*(long *)self = (long)jpd(((NativeLayouts.zi *)(self)));
	}
	/// <summary>
	/// The returned end is computed from the inputs alone, not from anything jpo returns: copying
	/// [F, F+5) to D gives D+5.
	/// </summary>
	internal static unsafe sbyte * CopySbyteRange (sbyte *_First, sbyte *_Last, sbyte *_Dest, NativeLayouts.ee *_Al)
	{	// copy [_First, _Last) to _Dest, and return destination end
		jpo(_First, _Last, _Dest);
		return ((sbyte*)(((nint)_Last - (nint)_First + (nint)_Dest)));
	}
	/// <summary>
	/// 2^63 − 1, the largest signed 64-bit value; unlike the other limits, it is not tied to an
	/// allocator's element size in this file.
	/// </summary>
	internal static unsafe ulong MaxSizeYd (NativeLayouts.yd *self)
	{	// return maximum array length
		return 9223372036854775807ul;
	}
	internal static unsafe NativeLayouts.zc * AllocateZcNodes (NativeLayouts.zi *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 230584300921369395ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 80;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((NativeLayouts.zc*)_Ptr);
	}
	/// <summary>
	/// Returns _Dest plus the source length, independent of iiv: copying 12 bytes to D returns
	/// D+12, and an empty range returns _Dest.
	/// </summary>
	internal static unsafe byte * CopyByteRange (byte *_First, byte *_Last, byte *_Dest, NativeLayouts.mn *_Al)
	{	// copy [_First, _Last) to [_Dest, ...)
		iiv(_First, _Last, _Dest);

		return ((byte*)(((nint)_Last - (nint)_First + (nint)_Dest)));
	}
	/// <summary>
	/// The first 8 bytes hold an owned pointer; zero means nothing is held, so jjl is skipped.
	/// </summary>
	internal static unsafe void FreeAahBuffer (NativeLayouts.NativeBlock8Bytes16 *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		jjl(_Ptr);
		}
	}
	/// <summary>
	/// Same null-guarded pattern as FreeAahBuffer, but released through iil.
	/// </summary>
	internal static unsafe void FreeAaiBuffer (NativeLayouts.NativeBlock8Bytes25 *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		iil(_Ptr);
		}
	}
	/// <summary>
	/// Passes jqf the block as zi, the value currently in its first slot as _Oldstorage, and
	/// _Whereptr, and returns jqf's node pointer unchanged.
	/// </summary>
	internal static unsafe NativeLayouts.zc * BuildList (NativeLayouts.NativeBlock16Bytes37 *self, NativeLayouts.yp *_Whereptr)
	{
		long _Oldstorage = *(long *)self;

		return jqf(((NativeLayouts.zi *)(self)), _Oldstorage, _Whereptr);
	}
	/// <summary>
	/// Returns -1 when qdl reports true and 0 when it reports false, since ~(-1) == 0; no other
	/// value is possible.
	/// </summary>
	internal static unsafe int CompareGuids (OpcUaDataManagementInfo *self, OpcUaDataManagementInfo *info)
	{
		int _Retres = -1;

		if (!qdl(((SoftingOPCToolbox5.IGuid *)(self)), ((SoftingOPCToolbox5.IGuid *)(info))))
			_Retres = ~_Retres;

		return ((_Retres));
	}
	/// <summary>
	/// Fills the first slot with iwc's result, computed from the same block viewed as ux.
	/// </summary>
	internal static unsafe void InitTwFromUx (NativeLayouts.NativeBlock16Bytes38 *self)
	{
		*(long *)self = (long)iwc(((NativeLayouts.ux *)self));
	}
	/// <summary>
	/// Forwards to DestroyTh, which calls jqz with the block viewed both as tz and as vd.
	/// </summary>
	internal static unsafe void DestroyTd (NativeLayouts.td *self)
	{
		DestroyTh(((NativeLayouts.NativeBlock16Bytes42 *)self));
	}
	internal static unsafe void DestroyTh (NativeLayouts.NativeBlock16Bytes42 *self)
	{
		jqz(((NativeLayouts.tz *)(self)), ((NativeLayouts.vd *)(self)));
	}
	/// <summary>
	/// Stores jrf's result, computed from the block viewed as vd, in the first slot, the same view
	/// DestroyTh hands to jqz.
	/// </summary>
	internal static unsafe void InitThFromVd (NativeLayouts.NativeBlock16Bytes42 *self)
	{
		*(long *)self = (long)jrf(((NativeLayouts.vd *)(self)));
	}
	/// <summary>
	/// The same null-guarded pvy release appears in the other toolbox-typed Free*Buffer methods
	/// below and at the start of MoveOrCopyFile.
	/// </summary>
	internal static unsafe void FreeAaqBuffer (SoftingOPCToolbox5.aaq *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	internal static unsafe void FreeAbcBuffer (SoftingOPCToolbox5.abc *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	internal static unsafe void FreeAbdBuffer (SoftingOPCToolbox5.abd *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	/// <summary>
	/// Uses jtb, as DestroyRv does; FreeAbuBuffer also calls jtb, but with the stored pointer
	/// rather than the block address.
	/// </summary>
	internal static unsafe void DestroyHistoricalEventKey (ExHistoricalEvent.HistoricalEventKey *self)
	{
		jtb(((NativeLayouts.rv *)self));
	}
	/// <summary>
	/// Passes the same block to jsv twice, as abl and as abn.
	/// </summary>
	internal static unsafe void DestroyAbi (NativeLayouts.NativeBlock16Bytes03 *self)
	{	// destroy a vector of non-trivial objects
		jsv(((NativeLayouts.abl *)(self)), ((NativeLayouts.abn *)(self)));
	}
	internal static unsafe void DestroyRv (NativeLayouts.rv *self)
	{
		jtb(self);
	}
	/// <summary>
	/// The early return keeps jtq and jtm from running when the target and the source are the same
	/// object; otherwise jtq acts on self before jtm reads _Right.
	/// </summary>
	internal static unsafe NativeLayouts.NativeBlock16Bytes03 * AssignAbi (NativeLayouts.NativeBlock16Bytes03 *self, NativeLayouts.NativeBlock16Bytes03 *_Right)
	{	// assign _Right
		if (self == _Right) {
			return (self);
		}
		jtq(self);
		jtm(self, _Right);
		return (self);
	}
	/// <summary>
	/// Stores jtz's result, computed from the block viewed as abn, in the first slot.
	/// </summary>
	internal static unsafe void InitAbiFromAbn (NativeLayouts.NativeBlock16Bytes03 *self)
	{
		*(long *)self = (long)jtz(((NativeLayouts.abn *)(self)));
	}
	/// <summary>
	/// jtb receives the value stored in the block, not the block address as in DestroyRv, and is
	/// skipped when that value is zero.
	/// </summary>
	internal static unsafe void FreeAbuBuffer (NativeLayouts.NativeBlock8Bytes08 *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		jtb(_Ptr);
		}
	}
	internal static unsafe void DestroyAbw (NativeLayouts.abw *self)
	{
		jub(((NativeLayouts.abt *)self));
	}
	/// <summary>
	/// Same as the AllocateAbk96 limit; InitAbiFromAbn and BuildAbkFromAbi view this block type as
	/// abn, which is AllocateAbk96's allocator type.
	/// </summary>
	internal static unsafe ulong MaxSizeAbi (NativeLayouts.NativeBlock16Bytes03 *self)
	{	// return maximum array length
		return 192153584101141162ul;
	}
	/// <summary>
	/// The 24-byte count limit, the same value checked by AllocateQualifiedNames and
	/// AllocateNodeIds.
	/// </summary>
	internal static unsafe ulong MaxSizeRv (NativeLayouts.rv *self)
	{	// return maximum array length
		return 768614336404564650ul;
	}
	internal static unsafe NativeLayouts.abk * AllocateAbk96 (NativeLayouts.abn *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 192153584101141162ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 96;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((NativeLayouts.abk*)_Ptr);
	}
	internal static unsafe SoftingOPCToolbox5.QualifiedName * AllocateQualifiedNames (NativeLayouts.abp *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 768614336404564650ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 24;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((SoftingOPCToolbox5.QualifiedName*)_Ptr);
	}
	/// <summary>
	/// Mirrors BuildList: jus gets the block as abn, the first-slot value as _Oldstorage, and
	/// _Whereptr.
	/// </summary>
	internal static unsafe NativeLayouts.abk * BuildAbkFromAbi (NativeLayouts.NativeBlock16Bytes03 *self, NativeLayouts.abh *_Whereptr)
	{
		long _Oldstorage = *(long *)self;

		return jus(((NativeLayouts.abn *)(self)), _Oldstorage, _Whereptr);
	}
	internal static unsafe void DestroyServerEndpoint (ExServerEndpoint *self)
	{
		qel(((SoftingOPCToolbox5.Server.Endpoint *)self));
	}
	internal static unsafe void DestroyRw (NativeLayouts.rw *self)
	{
		jvh(self);
	}
	/// <summary>
	/// The 24-byte count limit, equal to MaxSizeRv.
	/// </summary>
	internal static unsafe ulong MaxSizeRw (NativeLayouts.rw *self)
	{	// return maximum array length
		return 768614336404564650ul;
	}
	/// <summary>
	/// 24-byte entries with the same limit and size routing as AllocateQualifiedNames.
	/// </summary>
	internal static unsafe SoftingOPCToolbox5.NodeId * AllocateNodeIds (NativeLayouts.aca *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 768614336404564650ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 24;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((SoftingOPCToolbox5.NodeId*)_Ptr);
	}
	internal static unsafe void @delete (void* A_0, void* A_1, p.__clr_placement_new_t A_2)
	{
	}
	internal static unsafe void DestroyServerFile (ExServerFile *self)
	{
		qep(((SoftingOPCToolbox5.Server.File *)self));
	}
	internal static unsafe void FreeAceBuffer (SoftingOPCToolbox5.ace *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	internal static unsafe void DestroyAba (NativeLayouts.aba *self)
	{	// destroy a vector of non-trivial objects
		DestroyAcq(((NativeLayouts.NativeBlock16Bytes24 *)(self)));
	}
	internal static unsafe void DestroyAau (NativeLayouts.aau *self)
	{
		DestroyAcp(((NativeLayouts.NativeBlock16Bytes22 *)self));
	}
	/// <summary>
	/// Releases the session pointer if it is nonzero, ignores every other argument, and always
	/// returns -2143485952, a code that IsSuccessStatus lists and so reports as false.
	/// </summary>
	internal static unsafe tagEnumStatusCode MoveOrCopyFile (ExServerFileDirectory *self, SoftingOPCToolbox5.ace *session, SoftingOPCToolbox5.NodeId *objectIdToMoveOrCopy, SoftingOPCToolbox5.NodeId *targetDirectoryId, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool createCopy, NativeLayouts.dc *newName, SoftingOPCToolbox5.NodeId *newNodeId, SoftingOPCToolbox5.INodeId *methodNodeId)
	{
		ulong _Session = (ulong)(*(long *)session);
		if (_Session != 0)
		{	pvy(_Session);
		}

		return ((tagEnumStatusCode)(-2143485952));
	}
	/// <summary>
	/// Calls jxi with the block viewed as acs and as act; DestroyAau forwards here.
	/// </summary>
	internal static unsafe void DestroyAcp (NativeLayouts.NativeBlock16Bytes22 *self)
	{
		jxi(((NativeLayouts.acs *)(self)), ((NativeLayouts.act *)(self)));
	}
	/// <summary>
	/// Calls jxj with the block viewed as acu and as acv; DestroyAba forwards here.
	/// </summary>
	internal static unsafe void DestroyAcq (NativeLayouts.NativeBlock16Bytes24 *self)
	{
		jxj(((NativeLayouts.acu *)(self)), ((NativeLayouts.acv *)(self)));
	}
	internal static unsafe void FreeAcjBuffer (SoftingOPCToolbox5.ConnectionJob *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	/// <summary>
	/// Elements are 224 bytes apart from the base pointer in the first slot: _Pos 3 gives base +
	/// 672. There is no range test, so the caller must keep _Pos below the element count.
	/// </summary>
	internal static unsafe OpcUaDataManagementInfo * GetInfoAt (NativeLayouts.tu *self, ulong _Pos)
	{	// return element at _Pos
		return ((OpcUaDataManagementInfo *)((long)(_Pos * 224) + *(long *)self));
	}
	/// <summary>
	/// Hands the tu block to jxs.
	/// </summary>
	internal static unsafe void DestroyTu (NativeLayouts.tu *self)
	{	// destroy contained object
		jxs(self);
	}
	internal static unsafe void FreeAcmBuffer (SoftingOPCToolbox5.acm *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	internal static unsafe void FreeAcrBuffer (SoftingOPCToolbox5.acr *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	/// <summary>
	/// Stores _Pnode in the first 8 bytes; _Plist is unused.
	/// </summary>
	internal static unsafe NativeLayouts.uk * InitUkFromUa (NativeLayouts.uk *self, NativeLayouts.ua *_Pnode, NativeLayouts.ub *_Plist)
	{	// construct from pointer _Pnode
		*(NativeLayouts.ua **)self = _Pnode;

		return (self);
	}
	/// <summary>
	/// Fills the first slot from jyn over the act view; DestroyAcp and MaxSizeAcp take this same
	/// block type.
	/// </summary>
	internal static unsafe void InitAcpFromAct (NativeLayouts.NativeBlock16Bytes22 *self)
	{
		*(long *)self = (long)jyn(((NativeLayouts.act *)(self)));
	}
	/// <summary>
	/// Fills the first slot from jyo over the acv view; DestroyAcq and MaxSizeAcq take this same
	/// block type.
	/// </summary>
	internal static unsafe void InitAcqFromAcv (NativeLayouts.NativeBlock16Bytes24 *self)
	{
		*(long *)self = (long)jyo(((NativeLayouts.acv *)(self)));
	}
	/// <summary>
	/// Stores _Pnode and ignores _Plist, like the other Init*From node initializers.
	/// </summary>
	internal static unsafe NativeLayouts.adc * InitAdcFromAcs (NativeLayouts.adc *self, NativeLayouts.acy *_Pnode, NativeLayouts.acs *_Plist)
	{	// construct from pointer _Pnode
		*(NativeLayouts.acy **)self = _Pnode;

		return (self);
	}
	/// <summary>
	/// Stores _Pnode only; _Plist is unused.
	/// </summary>
	internal static unsafe NativeLayouts.ade * InitAdeFromAcu (NativeLayouts.ade *self, NativeLayouts.acz *_Pnode, NativeLayouts.acu *_Plist)
	{	// construct from pointer _Pnode
		*(NativeLayouts.acz **)self = _Pnode;

		return (self);
	}
	/// <summary>
	/// Equals the AllocateInfos224 limit, which matches the 224-byte stride GetInfoAt uses on tu.
	/// </summary>
	internal static unsafe ulong MaxSizeTu (NativeLayouts.tu *self)
	{	// return maximum array length
		return 82351536043346212ul;
	}
	internal static unsafe NativeLayouts.acy * AllocateAcy288 (NativeLayouts.act *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 64051194700380387ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 288;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((NativeLayouts.acy*)_Ptr);
	}
	internal static unsafe NativeLayouts.acz * AllocateAcz392 (NativeLayouts.acv *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 47058020596197835ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 392;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((NativeLayouts.acz*)_Ptr);
	}
	internal static unsafe OpcUaDataManagementInfo * AllocateInfos224 (NativeLayouts.vj *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 82351536043346212ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 224;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((OpcUaDataManagementInfo*)_Ptr);
	}
	/// <summary>
	/// Same null-guarded pattern as the other Free*Buffer methods, released through hty.
	/// </summary>
	internal static unsafe void FreeAdnBuffer (NativeLayouts.NativeBlock8Bytes26 *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		hty(_Ptr);
		}
	}
	internal static unsafe void DestroyAdo (NativeLayouts.ado *self)
	{
		jzt(((NativeLayouts.adm *)self));
	}
	internal static unsafe void DestroyAdp (NativeLayouts.adp *self)
	{
		jzs(((NativeLayouts.adl *)self));
	}
	/// <summary>
	/// Equals the AllocateAcy288 limit.
	/// </summary>
	internal static unsafe ulong MaxSizeAcp (NativeLayouts.NativeBlock16Bytes22 *self)
	{	// return maximum array length
		return 64051194700380387ul;
	}
	/// <summary>
	/// Equals the AllocateAcz392 limit.
	/// </summary>
	internal static unsafe ulong MaxSizeAcq (NativeLayouts.NativeBlock16Bytes24 *self)
	{	// return maximum array length
		return 47058020596197835ul;
	}
	internal static unsafe void @delete (void* A_0, void* A_1, ad.__clr_placement_new_t A_2)
	{
	}
	/// <summary>
	/// Hands the adt block to kan.
	/// </summary>
	internal static unsafe void DestroyAdt (NativeLayouts.adt *self)
	{
		kan(self);
	}
	internal static unsafe void DestroyAaz (NativeLayouts.aaz *self)
	{
		kao(self);
	}
	internal static unsafe void FreeAdsBuffer (SoftingOPCToolbox5.ads *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	internal static unsafe ulong MaxSizeAdt (NativeLayouts.adt *self)
	{	// return maximum array length
		return 2305843009213693951ul;
	}
	/// <summary>
	/// 8-byte pointer slots under the 2^61 − 1 count limit.
	/// </summary>
	internal static unsafe SoftingOPCToolbox5.adu * AllocateAduPointers (NativeLayouts.adv *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 2305843009213693951ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 8;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((SoftingOPCToolbox5.adu*)_Ptr);
	}
	internal static unsafe void @delete (void* A_0, void* A_1, g.__clr_placement_new_t A_2)
	{
	}
	/// <summary>
	/// Returns false only for the listed codes; any other value returns true, including 0 and
	/// negative codes outside the list.
	/// </summary>
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool IsSuccessStatus (tagEnumStatusCode statusCode)
	{	// returns false for the listed error codes
		switch (((int)statusCode))
		{	// choose value for return;
		case -2146566144:
		case -2147418112:
		case -2147352576:
		case -2147287040:
		case -2146828288:
		case -2146697216:
		case -2146500608:
		case -2145452032:
		case -2145189888:
		case -2144141312:
		case -2144075776:
		case -2144010240:
		case -2143944704:
		case -2143879168:
		case -2143682560:
		case -2143617024:
		case -2143485952:
		case -2143354880:
		case -2143289344:
		case -2142633984:
		case -2142568448:
		case -2141585408:
		case -2140209152:
		case -2140078080:
		case -2140012544:
		case -2139947008:
		case -2138767360:
		case -2137325568:
		case -2135752704:
		case -2135556096:
		case -2135425024:
		case -2135359488:
		case -2133524480:
		case -2133458944:
		case -2133327872:
		case -2133393408:
		case -2133196800:
		case -2132541440:
		case -2129461248:
		case -2113929216:
			return (false);
		}

		return (true);
	}
	/// <summary>
	/// Changes only non-negative codes: the low two bits are cleared and bit 10 is set, so 0
	/// becomes 1024 and 7 becomes 1028, while negative codes stay as they are.
	/// </summary>
	internal static unsafe void ClearStatusSeverity (tagEnumStatusCode *statusCode)
	{
		if (((*((int *)statusCode)) >= 0))
		{
			*((int *)statusCode) = ((*((int *)statusCode)) & -4 | 1024);
		}
	}
	/// <summary>
	/// Compares only the first 8 bytes of each block, the stored pointers, not what they point to.
	/// </summary>
	[return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool ArePointersDifferent (NativeLayouts.ael *_Left, NativeLayouts.ael *_Right)
	{	// test if the held pointers differ
		return (*(long *)_Left != *(long *)_Right);
	}
	/// <summary>
	/// Forwards to DestroyAegContents.
	/// </summary>
	internal static unsafe void DestroyAeg (NativeLayouts.aeg *self)
	{
		DestroyAegContents(self);
	}
	/// <summary>
	/// The self check stops kcp and kcq from running when the target and the source are the same
	/// block.
	/// </summary>
	internal static unsafe NativeLayouts.aeg * AssignAeg (NativeLayouts.aeg *self, NativeLayouts.aeg *_Right)
	{	// assign _Right
		if (self == _Right)
			return (self);

		kcp(self);
		kcq(self, _Right);

		return (self);
	}
	internal static unsafe void FreeAejBuffer (SoftingOPCToolbox5.aej *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	internal static unsafe void DestroyAeh (NativeLayouts.aeh *self)
	{
		kcs(self);
	}
	internal static unsafe void DestroyAeo (NativeLayouts.aeo *self)
	{
		kct(self);
	}
	internal static unsafe void FreeAekBuffer (SoftingOPCToolbox5.aek *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	/// <summary>
	/// Returns the pointer held in the first slot without changing it; FreeAenBuffer releases that
	/// same slot through pvy.
	/// </summary>
	internal static unsafe SoftingOPCToolbox5.Server.Object * GetObjectPointer (SoftingOPCToolbox5.aen *self)
	{	// return target Myptr
		return *(SoftingOPCToolbox5.Server.Object **)self;
	}
	internal static unsafe void FreeAenBuffer (SoftingOPCToolbox5.aen *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	internal static unsafe void FreeAemBuffer (SoftingOPCToolbox5.aem *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	/// <summary>
	/// Stores _Pnode and ignores _Plist.
	/// </summary>
	internal static unsafe NativeLayouts.aev * InitAevFromAer (NativeLayouts.aev *self, NativeLayouts.aer *_Pnode, NativeLayouts.aes *_Plist)
	{	// construct from pointer _Pnode
		*(NativeLayouts.aer **)self = _Pnode;

		return (self);
	}
	internal static unsafe void DestroyAegContents (NativeLayouts.aeg *self)
	{	// destroy all data
		kdd(((NativeLayouts.aet *)(self)), *(long *)self);
		@delete(*(long *)self, 24ul);
	}
	/// <summary>
	/// Calls kdt with the block viewed as afd.
	/// </summary>
	internal static unsafe void DestroyAew (NativeLayouts.aew *self)
	{
		kdt(((NativeLayouts.afd *)(self)));
	}
	internal static unsafe NativeLayouts.aer * AllocateAer128 (NativeLayouts.aez *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 144115188075855871ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 128;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((NativeLayouts.aer*)_Ptr);
	}
	internal static unsafe NativeLayouts.aep * AllocateAep24 (NativeLayouts.aet *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 768614336404564650ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 24;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((NativeLayouts.aep*)_Ptr);
	}
	/// <summary>
	/// Equals the AllocateAep24 limit; DestroyAegContents views aeg as aet, which is
	/// AllocateAep24's allocator type.
	/// </summary>
	internal static unsafe ulong MaxSizeAeg (NativeLayouts.aeg *self)
	{	// return maximum array length
		return 768614336404564650ul;
	}
	/// <summary>
	/// Equals the AllocateAer128 limit.
	/// </summary>
	internal static unsafe ulong MaxSizeAeh (NativeLayouts.aeh *self)
	{	// return maximum array length
		return 144115188075855871ul;
	}
	internal static unsafe ulong MaxSizeAeo (NativeLayouts.aeo *self)
	{	// return maximum array length
		return 2305843009213693951ul;
	}
	/// <summary>
	/// 8-byte pointer slots with the 2^61 − 1 count limit.
	/// </summary>
	internal static unsafe SoftingOPCToolbox5.aek * AllocateAekPointers (NativeLayouts.aeu *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 2305843009213693951ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 8;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((SoftingOPCToolbox5.aek*)_Ptr);
	}
	internal static unsafe void @delete (void* A_0, void* A_1, af.__clr_placement_new_t A_2)
	{
	}
	/// <summary>
	/// Recasts to the toolbox continuation-point type and forwards to qiw.
	/// </summary>
	internal static unsafe void DestroyHistoryContinuation (HistorizingVariableReadRawContinuationPoint *self)
	{
		qiw(((SoftingOPCToolbox5.Server.HistoryReadRawContinuationPoint *)self));
	}
	internal static unsafe void FreeAfhBuffer (SoftingOPCToolbox5.afh *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	internal static unsafe void DestroyAfk (NativeLayouts.afk *self)
	{
		keo(self);
	}
	internal static unsafe void FreeAfiBuffer (SoftingOPCToolbox5.afi *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	internal static unsafe void FreeAfjBuffer (SoftingOPCToolbox5.afj *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	internal static unsafe ulong MaxSizeAfk (NativeLayouts.afk *self)
	{	// return maximum array length
		return 2305843009213693951ul;
	}
	/// <summary>
	/// 8-byte pointer slots with the same limit and routing as AllocateAekPointers.
	/// </summary>
	internal static unsafe SoftingOPCToolbox5.afi * AllocateAfiPointers (NativeLayouts.afl *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 2305843009213693951ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 8;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((SoftingOPCToolbox5.afi*)_Ptr);
	}
	internal static unsafe void @delete (void* A_0, void* A_1, k.__clr_placement_new_t A_2)
	{
	}
	/// <summary>
	/// Returns 0 without reading any argument; 0 is not in the IsSuccessStatus list, so that check
	/// reports true.
	/// </summary>
	internal static unsafe tagEnumStatusCode InvokeMethod (ExServerMethod *self, SoftingOPCToolbox5.Server.MethodCallTransaction *transaction, SoftingOPCToolbox5.Server.MethodCallRequest *request, NativeLayouts.jn *inputArguments, NativeLayouts.jn *outputArguments)
	{
		return (tagEnumStatusCode)0;
	}
	internal static unsafe void DestroyRx (NativeLayouts.rx *self)
	{
		kfk(self);
	}
	internal static unsafe void FreeAfsBuffer (SoftingOPCToolbox5.FileSystemHandle *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	internal static unsafe void DestroyAgd (NativeLayouts.agd *self)
	{
		kga(((NativeLayouts.agb *)self));
	}
	/// <summary>
	/// Equals the AllocateAfx64 limit.
	/// </summary>
	internal static unsafe ulong MaxSizeAfv (NativeLayouts.NativeBlock16Bytes49 *self)
	{	// return maximum array length
		return 288230376151711743ul;
	}
	internal static unsafe NativeLayouts.afx * AllocateAfx64 (NativeLayouts.aga *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 288230376151711743ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 64;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((NativeLayouts.afx*)_Ptr);
	}
	/// <summary>
	/// pServerFilePtr must be non-null because its first 8 bytes are read directly; qeb gets that
	/// value and a null node id, and the method returns 0 whatever qeb does, ignoring
	/// inputArguments.
	/// </summary>
	internal static unsafe tagEnumStatusCode GenerateFileForRead (ExServerMethodGenerateFileForRead *self, NativeLayouts.jn *inputArguments, SoftingOPCToolbox5.FileSystemHandle *pServerFilePtr)
	{
		qeb(*(long*)(pServerFilePtr), (SoftingOPCToolbox5.INodeId *)null);

		return (tagEnumStatusCode)0;
	}
	/// <summary>
	/// The 96-byte count limit, the same value checked by AllocateArguments.
	/// </summary>
	internal static unsafe ulong MaxSizeRx (NativeLayouts.rx *self)
	{	// return maximum array length
		return 192153584101141162ul;
	}
	internal static unsafe SoftingOPCToolbox5.Argument * AllocateArguments (NativeLayouts.afp *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 192153584101141162ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 96;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((SoftingOPCToolbox5.Argument*)_Ptr);
	}
	/// <summary>
	/// Recasts to the toolbox read-transaction type and forwards to qkb.
	/// </summary>
	internal static unsafe void DestroyReadTransaction (ExServerReadTransaction *self)
	{
		qkb(((SoftingOPCToolbox5.Server.ReadTransaction *)self));
	}
	/// <summary>
	/// Hands the agj block to kip.
	/// </summary>
	internal static unsafe void DestroyAgj (NativeLayouts.agj *self)
	{	// destroy a vector of non-trivial objects
		kip(self);
	}
	internal static unsafe void FreeAgkBuffer (SoftingOPCToolbox5.agk *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
	internal static unsafe ulong MaxSizeAgj (NativeLayouts.agj *self)
	{	// return maximum array length
		return 2305843009213693951ul;
	}
	/// <summary>
	/// 8-byte pointer slots with the 2^61 − 1 count limit.
	/// </summary>
	internal static unsafe SoftingOPCToolbox5.agk * AllocateAgkPointers (NativeLayouts.agl *_Al, ulong _Count)
	{	// allocate storage for _Count elements
		if (_Count > 2305843009213693951ul)
		{	// too many elements
			hoe();
		}
		ulong _Bytes = _Count * 8;
		void* _Ptr;
		if (_Bytes == 0)
			_Ptr = null;
		else if (_Bytes >= 4096)
			_Ptr = hpn(_Bytes);
		else
			_Ptr = @new(_Bytes);
		return ((SoftingOPCToolbox5.agk*)_Ptr);
	}
	/// <summary>
	/// Recasts to the toolbox subscription type and forwards to qkm.
	/// </summary>
	internal static unsafe void DestroyServerSubscription (ExServerSubscription *self)
	{
		qkm(((SoftingOPCToolbox5.Server.Subscription *)self));
	}
	/// <summary>
	/// Same null-guarded pvy release as the other toolbox-typed Free*Buffer methods.
	/// </summary>
	internal static unsafe void FreeAgoBuffer (SoftingOPCToolbox5.ago *self)
	{	// destroy and deallocate pointer _Ptr
		ulong _Ptr = (ulong)(*(long *)self);
		if(_Ptr != 0){
		pvy(_Ptr);
		}
	}
}
