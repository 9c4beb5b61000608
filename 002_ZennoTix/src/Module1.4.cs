/*
 * Low-level support code for natively laid-out objects and for module startup and shutdown. The
 * allocation helpers check a count against a per-type cap and multiply it by an element size. They
 * then send requests of 4096 bytes or more to hpn and smaller ones to @new. Release helpers either
 * forward to one routine or read an owned pointer from a block's first 8 bytes and free it when it
 * is nonzero. The second half shares static state: a count (hke) around a lock object reached
 * through ptg(), exit tables set up by the _initatexit methods, and flags and counters (hkg, hko,
 * hkn, hkq, hkt). RunExitCleanup and OnModuleUnload read and reset that state, and
 * OnModuleUnload's body runs once until hkg is reset.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Security;
using System.Threading;
using NativeLayouts;
using Localization;


internal partial class Module1
{
    /// <summary>
    /// Reads the first 8 bytes of the block as a pointer. Zero means nothing is owned and no call
    /// is made; otherwise the pointer is freed with 6 passed as the size.
    /// </summary>
    internal static unsafe void ReleaseBlock6(bks* a)
    {
		ulong num = *(ulong*)a;
		if (num != 0uL)
		{
			delete((void*)num, 6uL);
		}
	}

    /// <summary>
    /// Same pattern as ReleaseBlock6, but passes 16 as the size to delete.
    /// </summary>
    internal static unsafe void ReleaseBlock16(bkq* a)
    {
		ulong num = *(ulong*)a;
		if (num != 0uL)
		{
			delete((void*)num, 16uL);
		}
	}

	/// <summary>
	/// Frees with the same size, 6, as ReleaseBlock6, for a different block type.
	/// </summary>
	internal static unsafe void ReleaseSmallBlock(bko* a)
    {
		ulong num = *(ulong*)a;
		if (num != 0uL)
		{
			delete((void*)num, 6uL);
		}
	}

    /// <summary>
    /// Each DestroyState method hands its pointer unchanged to a matching helper, owq through oxa,
    /// and adds no checks of its own.
    /// </summary>
    internal static unsafe void DestroyStateMu(bmu* a)
    {
        owq(a);
    }

    internal static unsafe void DestroyStateMv(bmv* a)
    {
        owr(a);
    }

    internal static unsafe void DestroyStateMw(bmw* a)
    {
        ows(a);
    }

    internal static unsafe void DestroyStateMx(bmx* a)
    {
        owt(a);
    }

    internal static unsafe void DestroyStateMy(bmy* a)
    {
        owu(a);
    }

    internal static unsafe void DestroyStateMz(bmz* a)
    {
        owv(a);
    }

    internal static unsafe void DestroyStateNa(bna* a)
    {
        oww(a);
    }

    internal static unsafe void DestroyStateNb(bnb* a)
    {
        owx(a);
    }

    internal static unsafe void DestroyStateNc(bnc* a)
    {
        owy(a);
    }

    internal static unsafe void DestroyStateNd(bnd* a)
    {
        owz(a);
    }

    internal static unsafe void DestroyStateNe(bne* a)
    {
        oxa(a);
    }

    /// <summary>
    /// These release hooks have empty bodies, so calling them leaves the block untouched.
    /// </summary>
    internal static unsafe void NoOpReleaseLm(blm* a)
    {
    }

    internal static unsafe void NoOpReleaseLl(bll* a)
    {
    }

    internal static unsafe void NoOpReleaseLk(blk* a)
    {
    }

    /// <summary>
    /// The by-value bif argument is copied into a local before the call. The block is then viewed
    /// as xh* for pbx and returned so the call can be chained.
    /// </summary>
    internal static unsafe xg* InitializeFromRange(xg* a, bif _param0, ulong* param_1)
    {
        bif _param = _param0;
        pbx((xh*)a, _param, param_1);
        return a;
    }

    /// <summary>
    /// Each Construct method stores the pointer returned by its oy* helper into the first 8 bytes
    /// of the same block. The helper therefore receives the block before that head field is
    /// written.
    /// </summary>
    internal static unsafe void ConstructBke(NativeBlock16Bytes35* a)
    {
        *(long*)a = (long)oyk((bma*)a);
    }

    internal static unsafe void ConstructBjf(NativeBlock16Bytes17* a)
    {
        *(long*)a = (long)oyl((bmc*)a);
    }

    internal static unsafe void ConstructBkf(NativeBlock16Bytes16* a)
    {
        *(long*)a = (long)oym((bmf*)a);
    }

    internal static unsafe void ConstructBkg(NativeBlock16Bytes20* a)
    {
        *(long*)a = (long)oyn((bmh*)a);
    }

    internal static unsafe void ConstructBkh(NativeBlock16Bytes19* a)
    {
        *(long*)a = (long)oyo((bmj*)a);
    }

    internal static unsafe void ConstructBki(NativeBlock16Bytes21* a)
    {
        *(long*)a = (long)oyp((bml*)a);
    }

    internal static unsafe void ConstructBkj(NativeBlock16Bytes18* a)
    {
        *(long*)a = (long)oyq((bmo*)a);
    }

    /// <summary>
    /// Counts above 256204778801521550 reach hoe() before the multiply. That cap is the largest
    /// count whose product with 72 fits in a ulong: 256204778801521550 × 72 = 18446744073709551600.
    /// A count of zero yields null without any allocation.
    /// </summary>
    internal static unsafe bmp* AllocateNodes72(bmq* a, ulong _Count)
    {
        if (_Count > 256204778801521550uL)
        {
            hoe();
        }
        ulong num = _Count * 72uL;
        void* ptr;
        if (num == 0uL)
        {
            ptr = null;
        }
        else
        {
            // Requests of 4096 bytes or more take the hpn path and smaller ones take @new. For
            // example, 60 nodes give 4320 bytes and use hpn, while 50 nodes give 3600 bytes and
            // use @new.
            if (num >= 4096u)
            {
                ptr = hpn(num);
            }
            else
            {
                ptr = @new(num);
            }
        }
        return (bmp*)ptr;
    }

    /// <summary>
    /// Returns the same cap that AllocateNodes72 checks, whatever a points to.
    /// </summary>
    internal static unsafe ulong MaxNodeCount72(bir* a)
    {
        return 256204778801521550uL;
    }

    internal static unsafe void ResetBok(bok* a)
    {
        pbh((bny*)a);
    }

    /// <summary>
    /// This is the deleting-destructor form shared by the DeleteB*Scalar methods below. With
    /// _Dealloc false nothing happens; with true, the 16-byte object at a itself is freed.
    /// </summary>
    internal static unsafe void DeleteBowScalar(bow* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    /// <summary>
    /// The NoOp*Ref methods that follow have empty bodies and never read or write through size.
    /// </summary>
    internal static unsafe void NoOpFloatRefBow(bow* a, float** size)
    {
    }

    internal static unsafe void DeleteBovScalar(bov* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void NoOpDoubleRefBov(bov* a, double** size)
    {
    }

    internal static unsafe void DeleteBouScalar(bou* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void NoOpUInt64RefBou(bou* a, ulong** size)
    {
    }

    internal static unsafe void DeleteBotScalar(bot* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void NoOpInt64RefBot(bot* a, long** size)
    {
    }

    internal static unsafe void DeleteBosScalar(bos* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void NoOpUInt32RefBos(bos* a, uint** size)
    {
    }

    internal static unsafe void DeleteBorScalar(bor* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void NoOpInt32RefBor(bor* a, int** size)
    {
    }

    internal static unsafe void DeleteBoqScalar(boq* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void NoOpUInt16RefBoq(boq* a, ushort** size)
    {
    }

    internal static unsafe void DeleteBopScalar(bop* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void NoOpInt16RefBop(bop* a, short** size)
    {
    }

    internal static unsafe void DeleteBooScalar(boo* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void NoOpTimeRefBoo(boo* a, nanodbc.time** size)
    {
    }

    internal static unsafe void DeleteBonScalar(bon* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void NoOpTimestampRefBon(bon* a, nanodbc.timestamp** size)
    {
    }

    internal static unsafe void DeleteBomScalar(bom* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void NoOpDateRefBom(bom* a, nanodbc.date** size)
    {
    }

    /// <summary>
    /// Returns the 72-byte node cap that AllocateNodes72Bma checks.
    /// </summary>
    internal static unsafe ulong MaxNodeCount56Bke(NativeBlock16Bytes35* a)
    {
        return 256204778801521550uL;
    }

    internal static unsafe bly* AllocateNodes72Bma(bma* a, ulong _Count)
    {
        if (_Count > 256204778801521550uL)
        {
            hoe();
        }
        ulong num = _Count * 72uL;
        void* ptr;
        if (num == 0uL)
        {
            ptr = null;
        }
        else
        {
            if (num >= 4096u)
            {
                ptr = hpn(num);
            }
            else
            {
                ptr = @new(num);
            }
        }
        return (bly*)ptr;
    }

    /// <summary>
    /// The cap 329406144173384850 keeps the 56-byte multiply inside a ulong: 329406144173384850 ×
    /// 56 = 18446744073709551600.
    /// </summary>
    internal static unsafe bkl* AllocateNodes56Bmc(bmc* a, ulong _Count)
    {
        if (_Count > 329406144173384850uL)
        {
            hoe();
        }
        ulong num = _Count * 56uL;
        void* ptr;
        if (num == 0uL)
        {
            ptr = null;
        }
        else
        {
            if (num >= 4096u)
            {
                ptr = hpn(num);
            }
            else
            {
                ptr = @new(num);
            }
        }
        return (bkl*)ptr;
    }

    internal static unsafe bmd* AllocateNodes56Bmf(bmf* a, ulong _Count)
    {
        if (_Count > 329406144173384850uL)
        {
            hoe();
        }
        ulong num = _Count * 56uL;
        void* ptr;
        if (num == 0uL)
        {
            ptr = null;
        }
        else
        {
            if (num >= 4096u)
            {
                ptr = hpn(num);
            }
            else
            {
                ptr = @new(num);
            }
        }
        return (bmd*)ptr;
    }

    /// <summary>
    /// For 64-byte nodes the cap is 2^58 − 1, and 288230376151711743 × 64 = 18446744073709551552
    /// still fits in a ulong.
    /// </summary>
    internal static unsafe bns* AllocateNodes64Bmh(bmh* a, ulong _Count)
    {
        if (_Count > 288230376151711743uL)
        {
            hoe();
        }
        ulong num = _Count * 64uL;
        void* ptr;
        if (num == 0uL)
        {
            ptr = null;
        }
        else
        {
            if (num >= 4096u)
            {
                ptr = hpn(num);
            }
            else
            {
                ptr = @new(num);
            }
        }
        return (bns*)ptr;
    }

    /// <summary>
    /// Identical to AllocateNodes64Bmh apart from the result type; the Bml and Bmo versions below
    /// match it too.
    /// </summary>
    internal static unsafe bnt* AllocateNodes64Bmj(bmj* a, ulong _Count)
    {
        if (_Count > 288230376151711743uL)
        {
            hoe();
        }
        ulong num = _Count * 64uL;
        void* ptr;
        if (num == 0uL)
        {
            ptr = null;
        }
        else
        {
            if (num >= 4096u)
            {
                ptr = hpn(num);
            }
            else
            {
                ptr = @new(num);
            }
        }
        return (bnt*)ptr;
    }

    internal static unsafe bnu* AllocateNodes64Bml(bml* a, ulong _Count)
    {
        if (_Count > 288230376151711743uL)
        {
            hoe();
        }
        ulong num = _Count * 64uL;
        void* ptr;
        if (num == 0uL)
        {
            ptr = null;
        }
        else
        {
            if (num >= 4096u)
            {
                ptr = hpn(num);
            }
            else
            {
                ptr = @new(num);
            }
        }
        return (bnu*)ptr;
    }

    internal static unsafe bmm* AllocateNodes64Bmo(bmo* a, ulong _Count)
    {
        if (_Count > 288230376151711743uL)
        {
            hoe();
        }
        ulong num = _Count * 64uL;
        void* ptr;
        if (num == 0uL)
        {
            ptr = null;
        }
        else
        {
            if (num >= 4096u)
            {
                ptr = hpn(num);
            }
            else
            {
                ptr = @new(num);
            }
        }
        return (bmm*)ptr;
    }

    /// <summary>
    /// Views the destination as mm* and lets iie copy from b; the bil argument is not passed on.
    /// </summary>
    internal static unsafe void AssignFromIterator(yf* _Obj, bil* a, mm* b)
    {
        iie((mm*)_Obj, b);
    }

    /// <summary>
    /// Same shape as AssignFromIterator, using hpb on dc pointers.
    /// </summary>
    internal static unsafe void AssignFromCounter(yf* _Obj, bim* a, dc* b)
    {
        hpb((dc*)_Obj, b);
    }

	/// <summary>
	/// Copies exactly 8 bytes from b into the first 8 bytes of _Obj; the bin argument plays no
	/// part.
	/// </summary>
	internal static unsafe void AssignInt64Value(yf* _Obj, bin* a, long* b)
	{
		*(long*)((ulong)_Obj + 0uL) = *(long*)((ulong)b + 0uL);
	}

	internal static unsafe void DeleteBplScalar(bpl* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    /// <summary>
    /// Frees the array whose address is stored at _P, not _P itself, passing 4 as the size. The
    /// pointer held at _P is not cleared afterwards.
    /// </summary>
    internal static unsafe void FreeFloatArray(bpl* a, float** _P)
    {
        delete(*(void**)_P, 4uL);
    }

    internal static unsafe void DeleteBpkScalar(bpk* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    /// <summary>
    /// Same as FreeFloatArray with size 8. The Free*Array methods below differ only in the size
    /// they pass: 8 for 64-bit integers, 4 for 32-bit, 2 for 16-bit, 6 for time and date, and 16
    /// for timestamp.
    /// </summary>
    internal static unsafe void FreeDoubleArray(bpk* a, double** _P)
    {
        delete(*(void**)_P, 8uL);
    }

    internal static unsafe void DeleteBpjScalar(bpj* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void FreeUInt64Array(bpj* a, ulong** _P)
    {
        delete(*(void**)_P, 8uL);
    }

    internal static unsafe void DeleteBpiScalar(bpi* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void FreeInt64Array(bpi* a, long** _P)
    {
        delete(*(void**)_P, 8uL);
    }

    internal static unsafe void DeleteBphScalar(bph* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void FreeUInt32Array(bph* a, uint** _P)
    {
        delete(*(void**)_P, 4uL);
    }

    internal static unsafe void DeleteBpgScalar(bpg* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void FreeInt32Array(bpg* a, int** _P)
    {
        delete(*(void**)_P, 4uL);
    }

    internal static unsafe void DeleteBpfScalar(bpf* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void FreeUInt16Array(bpf* a, ushort** _P)
    {
        delete(*(void**)_P, 2uL);
    }

    internal static unsafe void DeleteBpeScalar(bpe* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void FreeInt16Array(bpe* a, short** _P)
    {
        delete(*(void**)_P, 2uL);
    }

    internal static unsafe void DeleteBpdScalar(bpd* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void FreeTimeArray(bpd* a, nanodbc.time** _P)
    {
        delete(*(void**)_P, 6uL);
    }

    internal static unsafe void DeleteBpcScalar(bpc* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void FreeTimestampArray(bpc* a, nanodbc.timestamp** _P)
    {
        delete(*(void**)_P, 16uL);
    }

    internal static unsafe void DeleteBpbScalar(bpb* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)a, 16uL);
        }
    }

    internal static unsafe void FreeDateArray(bpb* a, nanodbc.date** _P)
    {
        delete(*(void**)_P, 6uL);
    }

    /// <summary>
    /// Writes *param_1 into the first 8 bytes of a and returns a; the bio argument is not read.
    /// </summary>
    internal static unsafe yf* AssignUInt64Value(yf* a, bio _unnamed_000, ulong* param_1)
    {
        *(long*)a = (long)(*param_1);
        return a;
    }

    /// <summary>
    /// Has the same body as AssignUInt64Value.
    /// </summary>
    internal static unsafe yf* AssignUInt64ValueCopy(yf* a, bio _unnamed_000, ulong* param_1)
    {
        *(long*)a = (long)(*param_1);
        return a;
    }

    /// <summary>
    /// Passes the two values 2048 and 3584 to qtj and returns the stream so calls can chain.
    /// </summary>
    internal static unsafe ios_base* SetStreamDefaultsWide(ios_base* _Iosbase)
    {
        qtj(_Iosbase, 2048, 3584);
        return _Iosbase;
    }

    /// <summary>
    /// Uses the one-value qtj overload with 4 and returns the stream.
    /// </summary>
    internal static unsafe ios_base* SetStreamDefaultsNarrow(ios_base* _Iosbase)
    {
        qtj(_Iosbase, 4);
        return _Iosbase;
    }

    internal static unsafe void ReleaseBql(bql* a)
    {
        pgw(a);
    }

    internal static unsafe void ReleaseBqn(bqn* a)
    {
        pgx(a);
    }

    /// <summary>
    /// The cap 2305843009213693951 is 2^61 − 1, the largest count whose 8-byte product fits in a
    /// ulong (2^64 − 8).
    /// </summary>
    internal static unsafe bqg* AllocateNodes8(bqv* a, ulong _Count)
    {
        if (_Count > 2305843009213693951uL)
        {
            hoe();
        }
        ulong num = _Count * 8uL;
        void* ptr;
        if (num == 0uL)
        {
            ptr = null;
        }
        else
        {
            if (num >= 4096u)
            {
                ptr = hpn(num);
            }
            else
            {
                ptr = @new(num);
            }
        }
        return (bqg*)ptr;
    }

    internal static unsafe ulong MaxNodeCount72Bqn(bqn* a)
    {
        return 256204778801521550uL;
    }

    internal static unsafe void NoOpBqw(bqw* a)
    {
    }

    /// <summary>
    /// Returns the same cap that AllocateNodes8 checks.
    /// </summary>
    internal static unsafe ulong MaxNodeCountBql(bql* a)
    {
        return 2305843009213693951uL;
    }

    /// <summary>
    /// Reads the first 8 bytes and passes them to phv only when nonzero, so a guard holding zero
    /// releases nothing.
    /// </summary>
    internal static unsafe void ClearGuardRelease(bqj._Clear_guard* a)
    {
		ulong num = *(ulong*)a;
		if (num != 0uL)
		{
			phv(num);
		}
	}

	/// <summary>
	/// Follows the same 72-byte pattern and cap as AllocateNodes72.
	/// </summary>
	internal static unsafe bqq* AllocateNodes72Bqt(bqt* a, ulong _Count)
    {
        if (_Count > 256204778801521550uL)
        {
            hoe();
        }
        ulong num = _Count * 72uL;
        void* ptr;
        if (num == 0uL)
        {
            ptr = null;
        }
        else
        {
            if (num >= 4096u)
            {
                ptr = hpn(num);
            }
            else
            {
                ptr = @new(num);
            }
        }
        return (bqq*)ptr;
    }

    /// <summary>
    /// Both filter releases view their object as ServerDataFilterProcess* and run mdo, so the two
    /// variants share one release path.
    /// </summary>
    internal static unsafe void ReleaseFilterCalcHotspot(ServerDataFilterProcessCalc_Hotspot* a)
    {
		mdo((ServerDataFilterProcess*)a);
	}

    internal static unsafe void ReleaseFilterConvertHotspot(ServerDataFilterProcessConvert_Hotspot* a)
    {
		mdo((ServerDataFilterProcess*)a);
	}

    /// <summary>
    /// The first 8 bytes hold the directory handle; they are converted to __std_fs_dir_handle and
    /// closed. The field itself is left unchanged.
    /// </summary>
    internal static unsafe void CloseFindFileHandle(NativeLayouts.filesystem._Find_file_handle* a)
    {
        __std_fs_directory_iterator_close((__std_fs_dir_handle)(*(long*)a));
    }

    /// <summary>
    /// Runs pof on the object viewed as ServerDataIFTransfer_Hotspot first, then returns what pkv
    /// reports. The result of pof is discarded, so only pkv decides the return code.
    /// </summary>
    internal static unsafe int ExecuteSpreadSheetTransfer(ServerDataIFSpreadSheet_Hotspot* a, rw* nodeIdVec, hf* dataValue, tu* dataTable)
    {
        pof((ServerDataIFTransfer_Hotspot*)a, nodeIdVec, dataValue, dataTable);
        return pkv(a, nodeIdVec, dataValue, dataTable);
    }

    /// <summary>
    /// Returns a fixed status of 0, regardless of its arguments.
    /// </summary>
    internal static unsafe int SpreadSheetTransferStatus(ServerDataIFSpreadSheet_Hotspot* a, rw* nodeIdVec, hf* dataValue, tu* dataTable)
    {
        return 0;
    }

    /// <summary>
    /// wmemcmp compares _Count wide characters and returns a negative, zero or positive value at
    /// the first difference; a _Count of 0 gives 0.
    /// </summary>
    internal static unsafe int CompareWideChars(char* _First1, char* _First2, ulong _Count)
    {
        return wmemcmp(_First1, _First2, _Count);
    }

    /// <summary>
    /// Returns a fixed status of -1.
    /// </summary>
    internal static unsafe int SystemTransferStatus(ServerDataIFSystem_Hotspot* a, rw* nodeIdVec, hf* dataValue, tu* dataTable)
    {
        return -1;
    }

    internal static unsafe int TransferFileStatus(ServerDataIFTransferFile_Hotspot* a, rw* nodeIdVec, tu* dataTable)
    {
        return 0;
    }

    /// <summary>
    /// Returns 1 for the ASCII codes of $ ( ) + . [ ] ^ { | } and 0 for every other value,
    /// including negative sbyte values.
    /// </summary>
    internal static int is_regex_special(sbyte c)
    {
        switch (c)
        {
        case 36:
        case 40:
        case 41:
        case 43:
        case 46:
        case 91:
        case 93:
        case 94:
        case 123:
        case 124:
        case 125:
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Forwards to ClearTreeNodes with the block reinterpreted.
    /// </summary>
    internal static unsafe void ReleaseBrg(brg* a)
    {
        ClearTreeNodes((NativeBlock16Bytes14*)a);
    }

    internal static unsafe int TransferStatus(ServerDataIFTransfer_Hotspot* a, rw* nodeIdVec, hf* dataValue, tu* dataTable)
    {
        return -1;
    }

    internal static unsafe void ReleaseBrk(brk* a)
    {
        poy(a);
    }

    /// <summary>
    /// Passes the same address twice, once as bro* and once as brp*, so pov receives the one block
    /// under both types.
    /// </summary>
    internal static unsafe void ClearTreeNodes(NativeBlock16Bytes14* a)
    {
        pov((bro*)a, (brp*)a);
    }

    /// <summary>
    /// Stores only the node pointer; _Plist is not recorded in the iterator.
    /// </summary>
    internal static unsafe brr* InitializeTreeIterator(brr* a, brn* _Pnode, bro* _Plist)
    {
        *(long*)a = (long)_Pnode;
        return a;
    }

    /// <summary>
    /// Writes the result of pqc, called on the block itself, into the block's first 8 bytes.
    /// </summary>
    internal static unsafe void SetTreeHeadNode(NativeBlock16Bytes14* a)
    {
        *(long*)a = (long)pqc((brp*)a);
    }

    internal static unsafe void ReleaseBsc(bsc* a)
    {
        pqe((brz*)a);
    }

    internal static unsafe void NoOpBrs(brs* a)
    {
    }

    /// <summary>
    /// Returns the 64-byte cap that AllocateTreeNodes checks.
    /// </summary>
    internal static unsafe ulong MaxNodeCount64Brm(NativeBlock16Bytes14* a)
    {
        return 288230376151711743uL;
    }

    /// <summary>
    /// Uses the same pattern with 64-byte nodes and the 2^58 − 1 cap.
    /// </summary>
    internal static unsafe brn* AllocateTreeNodes(brp* a, ulong _Count)
    {
        if (_Count > 288230376151711743uL)
        {
            hoe();
        }
        ulong num = _Count * 64uL;
        void* ptr;
        if (num == 0uL)
        {
            ptr = null;
        }
        else
        {
            if (num >= 4096u)
            {
                ptr = hpn(num);
            }
            else
            {
                ptr = @new(num);
            }
        }
        return (brn*)ptr;
    }

    internal static unsafe void NoOpBse(bse* a)
    {
    }

    /// <summary>
    /// Returns the same cap that AllocateGroupTable checks for its 16-byte entries.
    /// </summary>
    internal static unsafe ulong MaxNodeCount1Bsa(bsa* a)
    {
        return 1152921504606846975uL;
    }

    internal static unsafe void NoOpBsf(bsf* a)
    {
    }

    /// <summary>
    /// Performs a zero-checked release through pqf, like ClearGuardRelease.
    /// </summary>
    internal static unsafe void ReleaseBsgBlock(NativeBlock8Bytes20* a)
    {
		ulong num = *(ulong*)a;
		if (num != 0uL)
		{
			pqf(num);
		}
	}

    /// <summary>
    /// Groups are 16 bytes each. The cap 2^60 − 1 keeps the product at most 2^64 − 16.
    /// </summary>
    internal static unsafe bru._Grp_t* AllocateGroupTable(bsd* a, ulong _Count)
    {
        if (_Count > 1152921504606846975uL)
        {
            hoe();
        }
        ulong num = _Count * 16uL;
        void* ptr;
        if (num == 0uL)
        {
            ptr = null;
        }
        else
        {
            if (num >= 4096u)
            {
                ptr = hpn(num);
            }
            else
            {
                ptr = @new(num);
            }
        }
        return (bru._Grp_t*)ptr;
    }

    /// <summary>
    /// Returns the cap that AllocateNodes24 checks.
    /// </summary>
    internal static unsafe ulong MaxNodeCount24Brk(brk* a)
    {
        return 768614336404564650uL;
    }

    /// <summary>
    /// Nodes are 24 bytes; 768614336404564650 × 24 = 18446744073709551600 still fits in a ulong.
    /// </summary>
    internal static unsafe brj* AllocateNodes24(bry* a, ulong _Count)
    {
        if (_Count > 768614336404564650uL)
        {
            hoe();
        }
        ulong num = _Count * 24uL;
        void* ptr;
        if (num == 0uL)
        {
            ptr = null;
        }
        else
        {
            if (num >= 4096u)
            {
                ptr = hpn(num);
            }
            else
            {
                ptr = @new(num);
            }
        }
        return (brj*)ptr;
    }

	/// <summary>
	/// Views the object as ServerDataThread* and runs mwb on it.
	/// </summary>
	internal static unsafe void ReleaseThreadTransferHotspot(ServerDataThreadTransfer_Hotspot* a)
	{
		mwb((ServerDataThread*)a);
	}

    /// <summary>
    /// Returns null while hkd is null. Otherwise it turns hkd into an IntPtr, rebuilds the GCHandle
    /// from it, and returns that handle boxed as a ValueType.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType GetHandleValue()
    {
        if (hkd != null)
        {
            IntPtr value = new IntPtr(hkd);
            return (ValueType)GCHandle.FromIntPtr(value);
        }
        return null;
    }

    /// <summary>
    /// Clears hkd first, then lets ptf handle the new value.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void SetHandleValue(object value)
    {
        hkd = null;
        ptf(value);
    }

    /// <summary>
    /// The handle counts as set whenever ptg() returns a non-null object.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsHandleSet()
    {
        return ptg() != null;
    }

    /// <summary>
    /// When no object exists, this installs a fresh one and restarts hke at 0 before incrementing,
    /// so the first caller leaves the count at 1.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void EnterLockCount()
    {
        if (!IsHandleSet())
        {
            SetHandleValue(new object());
            hke = 0;
        }
        hke++;
    }

    /// <summary>
    /// Decrements hke and calls pth() when it reaches 0. An unpaired call drives the count below
    /// zero, and pth() is then skipped.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitLockCount()
    {
        hke--;
        if (hke == 0)
        {
            pth();
        }
    }

    /// <summary>
    /// Locks on the object from ptg(). Monitor.Enter throws on null, which is why TryEnterMonitor
    /// checks IsHandleSet first.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterMonitor()
    {
        Monitor.Enter(ptg());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitMonitor()
    {
        Monitor.Exit(ptg());
    }

    /// <summary>
    /// Returns true only when the object existed and the monitor was entered; false means no lock
    /// is held.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterMonitor()
    {
        bool result = false;
        if (IsHandleSet())
        {
            EnterMonitor();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Mirrors TryEnterMonitor and exits only when the object is still present.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitMonitor()
    {
        bool result = false;
        if (IsHandleSet())
        {
            ExitMonitor();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Always increments the count, even when IsHandleSet then reports false, so each call needs a
    /// matching ReleaseHandleLock.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryAcquireHandle()
    {
        EnterLockCount();
        return IsHandleSet();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ReleaseHandleLock()
    {
        ExitLockCount();
    }

	/// <summary>
	/// Allocates 256 bytes of unmanaged memory and stores its EncodePointer form as both start
	/// (hkb) and end (hkf), so the table begins empty. hkc records 32 entries, because 32 pointers
	/// of 8 bytes fill 256 bytes. Returns 0 when the handle is not acquired.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe int _initatexit_m()
    {
        if (TryAcquireHandle())
        {
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			hkb = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			hkf = hkb;
			hkc = 32uL;
			return 1;
		}
		return 0;
    }

	/// <summary>
	/// Sets up the app-domain table the same way, but returns 1 whether or not the handle was
	/// acquired; the table fields are written only on success.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe int _initatexit_app_domain()
    {
        if (TryAcquireHandle())
        {
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

    /// <summary>
    /// Keeps both the original failure and the later one inside a single exception.
    /// </summary>
    internal static void ThrowNestedLoadFailure(Exception innerException, Exception nestedException)
    {
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds the handler to ModuleUninitializer's list of unload handlers.
    /// </summary>
    internal static void RegisterUnloadHandler(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

	/// <summary>
	/// Returns false for DllMain reasons 0 (process detach) and 1 (process attach), and true for
	/// any other value, such as 2 for thread attach.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
    {
        uint num = __scrt_native_dllmain_reason;
		switch (num)
		{
		case 0u:
		case 1u:
			return false;
		}
		return true;
	}

	/// <summary>
	/// Only keeps a boxed int alive and returns 0 to the caller.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe int KeepAliveOnExit(void* cookie)
    {
        GC.KeepAlive(2147483647);
        return 0;
    }

    /// <summary>
    /// True either when ptz() holds and hkn is clear, or when pua() holds, hkt is clear and native
    /// startup is still uninitialized.
    /// </summary>
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldRunExitCallbacks()
    {
        return (ptz() && !hkn) || (pua() && !hkt && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInitialized()
    {
        return hkl;
    }

    /// <summary>
    /// These reset helpers return counters, a flag and Progress fields to their starting values.
    /// ResetCounterB reopens the one-shot gate in OnModuleUnload.
    /// </summary>
    internal static void ResetCounterA()
    {
        hkp = 0;
    }

    internal static void ResetCounterB()
    {
        hkg = 0;
    }

    internal static void ClearFlagA()
    {
        hkr = false;
    }

    internal static void ResetProgressA()
    {
        hks = Progress.Unloaded;
    }

    internal static void ResetProgressB()
    {
        hki = Progress.Unloaded;
    }

    internal static void ResetProgressC()
    {
        hku = Progress.Unloaded;
    }

    internal static void ResetProgressD()
    {
        hkk = Progress.Unloaded;
    }

	/// <summary>
	/// Records the failure message through pvb, then calls pud().
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe void FailAppDomainInit(LanguageSupport* a)
    {
		pvb((BufferSlot*)a, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		pud();
	}

    /// <summary>
    /// pvb records the message. If pvb throws, the app exit callback runs with its own errors
    /// swallowed and the first exception is rethrown. OnModuleUnload is registered only when pvb
    /// returns normally.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FailUnloadRegistration(LanguageSupport* a)
    {
        try
        {
            pvb((BufferSlot*)a, "The C++ module failed to load during registration for the unload events.\n");
        }
        catch
        {
            try
            {
                RunAppExitCallback();
            }
            catch
            {
            }
            throw;
        }
        RegisterUnloadHandler(new EventHandler(OnModuleUnload));
    }

    [SecurityCritical]
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

	/// <summary>
	/// The order matters here. _exit_callback runs first, then hkn is cleared. _cexit runs only
	/// when hkq is set, and only after it returns is the native state marked uninitialized and hkq
	/// cleared. hkt is cleared in every case.
	/// </summary>
	[SecurityCritical]
	internal static unsafe int RunExitCleanup(void* cookie)
    {
        _exit_callback();
        hkn = false;
        if (hkq)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            hkq = false;
        }
		hkt = false;
		return 0;
	}

    /// <summary>
    /// Acts only when hkp is nonzero and this call is the one that swaps hkg from 0 to 1, so
    /// repeated or concurrent unloads run the body once. hko is decremented before the exit
    /// callback, and puu() runs afterwards only if that decrement reached zero.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    internal static void OnModuleUnload(object A_0, EventArgs A_1)
    {
        if (hkp != 0 && Interlocked.Exchange(ref hkg, 1) == 0)
        {
            bool flag = Interlocked.Decrement(ref hko) == 0;
            RunAppExitCallback();
            if (flag)
            {
                puu();
            }
        }
    }

	/// <summary>
	/// Runs the same decrement, callback and puu() sequence as OnModuleUnload, without the hkg
	/// gate. Any exception is rethrown as a nested load failure paired with innerException; the
	/// bare catch covers non-Exception throws and passes null as the nested exception.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void HandleUnloadFailure(LanguageSupport* a, Exception innerException)
    {
        try
        {
            bool flag = Interlocked.Decrement(ref hko) == 0;
            RunAppExitCallback();
            if (flag)
            {
                puu();
            }
        }
        catch (Exception ex)
        {
            ThrowNestedLoadFailure(innerException, ex);
        }
        catch
        {
            ThrowNestedLoadFailure(innerException, null);
        }
    }

    /// <summary>
    /// Runs pvd on the block and returns it so the call can chain.
    /// </summary>
    [SecurityCritical]
    internal static unsafe LanguageSupport* InitializeLanguageSupport(LanguageSupport* a)
    {
        pvd((BufferSlot*)a);
        return a;
    }

    /// <summary>
    /// Forwards to pvc on the same block.
    /// </summary>
    [SecurityCritical]
    internal static unsafe void ShutdownLanguageSupport(LanguageSupport* a)
    {
        pvc((BufferSlot*)a);
    }
}
