/*
 * Thin helpers that sit between managed code and native object layouts. The Allocate overloads
 * turn an element count into a byte size, reject counts whose size would overflow 64 bits, and
 * pass the size to AllocateRawStorage. The Destroy, Tidy, Release and Delete helpers each
 * reinterpret a pointer and forward it to a teardown routine, often after checking that a stored
 * pointer is non-zero. The iterator helpers walk vectors and lists by reading and adjusting the
 * raw 64-bit pointer kept in an iterator's first word. The only shared managed state is the lazily
 * created fjq instance. The script-root helpers keep a GCHandle inside a native slot and must be
 * called in order: create, then get or assign, then free.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Chooses an allocation path from the byte size alone. Every Allocate overload in this class
    /// ends here after its overflow check.
    /// </summary>
    private static unsafe void* AllocateRawStorage(ulong size)
    {
        // A zero-byte request allocates nothing and gives back null, so callers asking for zero
        // elements get a null array.
        if (size == 0ul)
        {
            return null;
        }
        // Requests of 4096 bytes or more go to hpn and smaller ones to @new. For example, 100
        // elements of 48 bytes is 4800 bytes and goes to hpn, while 50 such elements is 2400 bytes
        // and goes to @new.
        return size >= 4096ul ? hpn(size) : @new(size);
    }

    /// <summary>
    /// Allocates storage for _Count 48-byte elements. The allocator argument is not read.
    /// </summary>
    internal static unsafe SoftingOPCToolbox5.HistoryEventFieldList* Allocate(NativeLayouts.adw* allocator, ulong _Count)
    {
        // The limit is ulong.MaxValue divided by 48, rounded down. 384307168202282325 × 48 =
        // 18446744073709551600 still fits in a ulong, but one more element would wrap, so larger
        // counts go to hoe before any size is computed.
        if (_Count > 384307168202282325ul)
        {
            hoe();
        }
        return (SoftingOPCToolbox5.HistoryEventFieldList*)AllocateRawStorage(_Count * 48ul);
    }

    internal static unsafe void DestroyHolder(NativeLayouts.bck* holder)
    {
        nmn((NativeLayouts.bcj*)holder);
    }

    /// <summary>
    /// Reads the first 8 bytes of the 16-byte block and passes them to nms along with the block
    /// itself and the target.
    /// </summary>
    internal static unsafe NativeLayouts.baw* CopyStoredFunction(NativeLayouts.NativeBlock16Bytes23* function, NativeLayouts.bam* target)
    {
        long stored = *(long*)function;
        return nms((NativeLayouts.bbe*)function, stored, target);
    }

    /// <summary>
    /// Returns a fixed ceiling and ignores the allocator. Callers compare requested counts against
    /// this value.
    /// </summary>
    internal static unsafe ulong MaxElementCount(NativeLayouts.NativeBlock16Bytes31* allocator)
    {
        return 256204778801521550ul;
    }

    internal static unsafe void DestroyHolder(NativeLayouts.bct* holder)
    {
        nmt((NativeLayouts.bcl*)holder);
    }

    internal static unsafe ulong MaxElementCount(NativeLayouts.NativeBlock16Bytes23* allocator)
    {
        return 82351536043346212ul;
    }

    /// <summary>
    /// The first word of the continuation is treated as a pointer. It is passed to pvy only when it
    /// is non-zero, so an empty continuation is left alone.
    /// </summary>
    internal static unsafe void ReleaseBrowseContinuation(SoftingOPCToolbox5.BrowseContinuation* continuation)
    {
        ulong pointer = (ulong)(*(long*)continuation);
        if (pointer != 0ul)
        {
            pvy(pointer);
        }
    }

    internal static unsafe void DestroyHolder(NativeLayouts.ti* holder)
    {
        noa(holder);
    }

    internal static unsafe ulong MaxElementCount(NativeLayouts.avm* allocator)
    {
        return 2305843009213693951ul;
    }

    /// <summary>
    /// Same pattern as the other Allocate overloads, with 8-byte elements. 2305843009213693951 × 8
    /// = 18446744073709551608 is the largest product that fits in a ulong.
    /// </summary>
    internal static unsafe SoftingOPCToolbox5.avx* Allocate(NativeLayouts.awb* allocator, ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
        {
            hoe();
        }
        return (SoftingOPCToolbox5.avx*)AllocateRawStorage(_Count * 8ul);
    }

    /// <summary>
    /// Destroying this container just tidies it through the 16-byte view. Any teardown work lives
    /// in npk.
    /// </summary>
    internal static unsafe void DestroyContainer(NativeLayouts.bcy* container)
    {
        TidyContainer((NativeLayouts.NativeBlock16Bytes07*)container);
    }

    /// <summary>
    /// Returns 0 whatever manager is passed. The manager is never read.
    /// </summary>
    internal static unsafe int ServerMethodManagerResult(ServerMethodManager* manager)
    {
        return 0;
    }

    /// <summary>
    /// The same address is passed twice under two layouts, so npk sees the container both as itself
    /// and as its allocator.
    /// </summary>
    internal static unsafe void TidyContainer(NativeLayouts.NativeBlock16Bytes07* container)
    {
        npk((NativeLayouts.ud*)container, (NativeLayouts.bdh*)container);
    }

    /// <summary>
    /// Stores only the node pointer in the iterator. The list argument is accepted but never
    /// stored.
    /// </summary>
    internal static unsafe NativeLayouts.bdi* InitListIterator(NativeLayouts.bdi* iterator, NativeLayouts.bdf* _Pnode, NativeLayouts.bdg* _Plist)
    {
        *(NativeLayouts.bdf**)iterator = _Pnode;
        return iterator;
    }

    /// <summary>
    /// Writes the value returned by nqa into the container's first 8 bytes. This is the head word
    /// the container keeps.
    /// </summary>
    internal static unsafe void InitContainerHead(NativeLayouts.NativeBlock16Bytes07* container)
    {
        *(long*)container = nqa((NativeLayouts.bdh*)container);
    }

    internal static unsafe void DestroyHolder(NativeLayouts.bdn* holder)
    {
        nqh((NativeLayouts.bdm*)holder);
    }

    /// <summary>
    /// 160-byte elements. 115292150460684697 × 160 = 18446744073709551520 fits in a ulong, and any
    /// larger count goes to hoe.
    /// </summary>
    internal static unsafe NativeLayouts.uc* Allocate(NativeLayouts.bdh* allocator, ulong _Count)
    {
        if (_Count > 115292150460684697ul)
        {
            hoe();
        }
        return (NativeLayouts.uc*)AllocateRawStorage(_Count * 160ul);
    }

    /// <summary>
    /// Matches the limit checked in the 160-byte Allocate. That Allocate takes the bdh view this
    /// container is cast to in TidyContainer and InitContainerHead.
    /// </summary>
    internal static unsafe ulong MaxElementCount(NativeLayouts.NativeBlock16Bytes07* container)
    {
        return 115292150460684697ul;
    }

    internal static unsafe void DestroyContainer(NativeLayouts.abb* container)
    {
        TidyContainer((NativeLayouts.NativeBlock16Bytes25*)container);
    }

    internal static unsafe void TidyContainer(NativeLayouts.NativeBlock16Bytes25* container)
    {
        nqv((NativeLayouts.bdg*)container, (NativeLayouts.bdr*)container);
    }

    /// <summary>
    /// Writes the result of nrf into the first word, using the bdr view of the same container.
    /// </summary>
    internal static unsafe void InitContainerHead(NativeLayouts.NativeBlock16Bytes25* container)
    {
        *(long*)container = nrf((NativeLayouts.bdr*)container);
    }

    internal static unsafe void DestroyHolder(NativeLayouts.bdv* holder)
    {
        nrk((NativeLayouts.bdu*)holder);
    }

    /// <summary>
    /// 168-byte elements. 109802048057794950 × 168 = 18446744073709551600, the largest multiple of
    /// 168 that fits in a ulong.
    /// </summary>
    internal static unsafe NativeLayouts.bdf* Allocate(NativeLayouts.bdr* allocator, ulong _Count)
    {
        if (_Count > 109802048057794950ul)
        {
            hoe();
        }
        return (NativeLayouts.bdf*)AllocateRawStorage(_Count * 168ul);
    }

    /// <summary>
    /// Equals the count limit of the 168-byte Allocate on the bdr view, which this container is
    /// cast to when tidied and initialized.
    /// </summary>
    internal static unsafe ulong MaxElementCount(NativeLayouts.NativeBlock16Bytes25* container)
    {
        return 109802048057794950ul;
    }

    internal static unsafe void CreateDataConvertInstance()
    {
        if (fjq == null)
        {
            fjq = (CLRDataConvert*)@new(1ul);
        }
    }

    /// <summary>
    /// The guard's first word holds the handle. CloseHandle is called only for a non-zero value, so
    /// a guard that never received a handle is skipped.
    /// </summary>
    internal static unsafe void CloseMutexHandle(Synchronization.MutexHandleGuard* guard)
    {
        ulong handle = (ulong)(*(long*)guard);
        if (handle != 0ul)
        {
            CloseHandle(handle);
        }
    }

    /// <summary>
    /// Reads the owned pointer from the holder. When it is non-null, runs nty on the object and
    /// only then returns its 112 bytes to delete. Reversing the two calls would make nty work on
    /// freed memory.
    /// </summary>
    internal static unsafe void DeleteOpcUaHotspot(NativeLayouts.bdy* holder)
    {
        OpcUa_Hotspot* hotspot = *(OpcUa_Hotspot**)holder;
        if (hotspot != null)
        {
            nty(hotspot);
            delete((void*)hotspot, 112ul);
        }
    }

    /// <summary>
    /// Hands the buffer's first 8 bytes to pvl without checking them.
    /// </summary>
    internal static unsafe void FreeMarshalBuffer(msclr.interop.details.beb* buffer)
    {
        pvl(*(long*)buffer);
    }

    /// <summary>
    /// Reinterprets the hotspot as its base layout and forwards it to nno. The next two helpers
    /// follow the same pattern with mrr and nou.
    /// </summary>
    internal static unsafe void DestroyServerMainHotspot(ServerMain_Hotspot* hotspot)
    {
        nno((ServerMain*)hotspot);
    }

    internal static unsafe void DestroyServerDataTableJsonHotspot(ServerDataTableJson_Hotspot* hotspot)
    {
        mrr((ServerDataTable*)hotspot);
    }

    internal static unsafe void DestroyServerMethodManagerJsonHotspot(ServerMethodManagerJson_Hotspot* hotspot)
    {
        nou((ServerMethodManager*)hotspot);
    }

    /// <summary>
    /// Allocates 48 bytes and constructs an endpoint in them with nuy. If allocation returned null,
    /// no construction runs and null is returned.
    /// </summary>
    internal static unsafe SoftingOPCToolbox5.Server.Endpoint* CreateEndpoint(OpcUaCreator_Hotspot* creator, void* otbHandle)
    {
        ExServerEndpoint_Hotspot* storage = (ExServerEndpoint_Hotspot*)@new(48ul);
        // Set only after nuy returns. If nuy throws, the flag stays false.
        bool constructed = false;
        ExServerEndpoint_Hotspot* endpoint;
        try
        {
            endpoint = storage != null ? nuy(storage, otbHandle) : null;
            constructed = true;
        }
        finally
        {
            // Frees the raw 48 bytes when construction did not finish, so an exception from nuy
            // does not leak the storage. On success ownership passes to the caller through the
            // returned pointer.
            if (!constructed)
            {
                delete((void*)storage, 48ul);
            }
        }
        return (SoftingOPCToolbox5.Server.Endpoint*)endpoint;
    }

    /// <summary>
    /// Accepts any memory order without checking it. The store check below behaves the same way.
    /// </summary>
    internal static void CheckLoadMemoryOrder(NativeLayouts.memory_order _Order)
    {
    }

    internal static void CheckStoreMemoryOrder(NativeLayouts.memory_order _Order)
    {
    }

    internal static unsafe void DestroyTrivial(NativeLayouts.error_category* category)
    {
    }

    /// <summary>
    /// Passes the message's first word to the C runtime deallocation routine.
    /// </summary>
    internal static unsafe void FreeSystemErrorMessage(NativeLayouts._System_error_message* message)
    {
        __std_system_error_deallocate_message(*(long*)message);
    }

    internal static unsafe void DestroyTrivial(NativeLayouts._Generic_error_category* category)
    {
    }

    internal static unsafe void DestroyTrivial(NativeLayouts._System_error_category* category)
    {
    }

    /// <summary>
    /// Tears down the object with itt first, then shuts down the hardware monitor.
    /// </summary>
    internal static unsafe void DestroyOpcUaHotspot(OpcUa_Hotspot* hotspot)
    {
        itt((OpcUa*)hotspot);
        LibUtilities.HardwareMonitor.Shutdown();
    }

    /// <summary>
    /// Returns its argument unchanged. The overload below does the same for the system category.
    /// </summary>
    internal static unsafe NativeLayouts._Generic_error_category* Immortalize(NativeLayouts._Generic_error_category* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeLayouts._System_error_category* Immortalize(NativeLayouts._System_error_category* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Both address helpers return the source's own address as a 64-bit pointer, so the value and
    /// the storage share one location.
    /// </summary>
    internal static unsafe long* AddressOfSource(NativeLayouts.ej* _Source)
    {
        return (long*)_Source;
    }

    internal static unsafe long* AddressOfSourceValue(NativeLayouts.ej* _Source)
    {
        return (long*)_Source;
    }

    internal static unsafe long ReadSourceBits(ulong* _Source)
    {
        return *(long*)_Source;
    }

    internal static unsafe void DestroyExServerEndpointHotspot(ExServerEndpoint_Hotspot* endpoint)
    {
        qel((SoftingOPCToolbox5.Server.Endpoint*)endpoint);
    }

    /// <summary>
    /// Returns the shared instance, creating it on first use. Callers never see null here, because
    /// CreateDataConvertInstance fills fjq whenever it is empty.
    /// </summary>
    internal static unsafe CLRDataConvert* GetDataConvert()
    {
        if (fjq == null)
        {
            CreateDataConvertInstance();
        }
        return fjq;
    }

    /// <summary>
    /// The root's first word holds a GCHandle as an IntPtr. The handle's target is cast to
    /// CSScript, so a root whose target is still null returns null.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe LibUtilities.CSScript GetScript(msclr.bee* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        return (LibUtilities.CSScript)handle.Target;
    }

    /// <summary>
    /// Replaces the handle's target in place. The handle stays the same, so other holders of this
    /// root see the new script.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe msclr.bee* AssignScript(msclr.bee* root, LibUtilities.CSScript t)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        handle.Target = t;
        return root;
    }

    /// <summary>
    /// Frees the GCHandle and then zeroes the slot. After this the root must not be read by
    /// GetScript or AssignScript, because GCHandle.FromIntPtr rejects a zero pointer.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeScriptRoot(msclr.bee* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        // Freeing before zeroing matters: once the slot is zero, the handle value would be lost
        // and could never be freed.
        handle.Free();
        *(long*)root = 0L;
    }

    /// <summary>
    /// Allocates a normal GCHandle with a null target and stores it in the root's first word. This
    /// must run before any other script-root helper uses that root.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe msclr.bee* CreateScriptRoot(msclr.bee* root)
    {
        *(long*)root = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
        return root;
    }

    internal static unsafe void DestroyExServerReadTransactionHotspot(ExServerReadTransaction_Hotspot* transaction)
    {
        qkb((SoftingOPCToolbox5.Server.ReadTransaction*)transaction);
    }

    /// <summary>
    /// Returns the difference between two time values in seconds as a double, computed by the C
    /// runtime.
    /// </summary>
    internal static double DiffTime(long _Time1, long _Time2)
    {
        return _difftime64(_Time1, _Time2);
    }

    /// <summary>
    /// Forwards to the C runtime's 64-bit time call. The result is returned and, when _Time is
    /// non-null, also stored there.
    /// </summary>
    internal static unsafe long GetCurrentTime(long* _Time)
    {
        return _time64(_Time);
    }

    internal static unsafe void DestroyContainer(NativeLayouts.beo* container)
    {
        TidyContainer((NativeLayouts.NativeBlock16Bytes26*)container);
    }

    /// <summary>
    /// Opens a socket with address family 2, protocol 0 and the caller's socket type. The server
    /// argument is not used.
    /// </summary>
    internal static unsafe ulong CreateSocket(ServerDataIFFINS_Hotspot* server, int socketType)
    {
        return socket(2, socketType, 0);
    }

    internal static unsafe void DestroyContainer(NativeLayouts.ber* container)
    {
        TidyContainer((NativeLayouts.NativeBlock16Bytes48*)container);
    }

    /// <summary>
    /// Converts both integers to double before raising. For example, Power(2, 10) is 1024 and
    /// Power(2, -1) is 0.5.
    /// </summary>
    internal static double Power(int _Left, int _Right)
    {
        return Math.Pow((double)_Left, (double)_Right);
    }

    /// <summary>
    /// Moves the iterator forward through oax and returns the same iterator so calls can be
    /// chained.
    /// </summary>
    internal static unsafe NativeLayouts.bes* AdvanceIterator(NativeLayouts.bes* iterator)
    {
        oax((NativeLayouts.bfh*)iterator);
        return iterator;
    }

    /// <summary>
    /// The iterator's first word points at a node. The node's value sits 32 bytes into it.
    /// </summary>
    internal static unsafe NativeLayouts.bev* GetNodeValue(NativeLayouts.bes* iterator)
    {
        return (NativeLayouts.bev*)(*(long*)iterator + 32L);
    }

    /// <summary>
    /// Two iterators differ exactly when their stored 64-bit words differ. The element contents are
    /// never compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(NativeLayouts.NativeBlock8Bytes32* iterator, NativeLayouts.NativeBlock8Bytes32* _Right)
    {
        return *(long*)iterator != *(long*)_Right;
    }

    /// <summary>
    /// Copies the container's first word into the result, giving an iterator that starts at the
    /// container's head.
    /// </summary>
    internal static unsafe NativeLayouts.bes* MakeIterator(NativeLayouts.NativeBlock16Bytes48* container, NativeLayouts.bes* result)
    {
        *(long*)result = *(long*)container;
        return result;
    }

    internal static unsafe void TidyContainer(NativeLayouts.NativeBlock16Bytes48* container)
    {
        nzk((NativeLayouts.bfa*)container, (NativeLayouts.bfd*)container);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(NativeLayouts.aui* iterator, NativeLayouts.aui* _Right)
    {
        return *(long*)iterator != *(long*)_Right;
    }

    /// <summary>
    /// Steps a raw element pointer by 112 bytes, one element. Three calls from base B leave it at B
    /// + 336.
    /// </summary>
    internal static unsafe NativeLayouts.aum* AdvanceIterator(NativeLayouts.aum* iterator)
    {
        *(long*)iterator = *(long*)iterator + 112L;
        return iterator;
    }

    /// <summary>
    /// The iterator's first word is itself the element pointer, so dereferencing just reinterprets
    /// it.
    /// </summary>
    internal static unsafe SoftingOPCToolbox5.DataValue* DereferenceIterator(NativeLayouts.aum* iterator)
    {
        return *(SoftingOPCToolbox5.DataValue**)iterator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(NativeLayouts.bek* iterator, NativeLayouts.bek* _Right)
    {
        return *(long*)iterator != *(long*)_Right;
    }

    /// <summary>
    /// Steps by 56 bytes. This matches the stride ElementAt uses for DeviceSetting vectors, so an
    /// iterator made by MakeIterator on such a vector visits each element in turn.
    /// </summary>
    internal static unsafe NativeLayouts.bej* AdvanceIterator(NativeLayouts.bej* iterator)
    {
        *(long*)iterator = *(long*)iterator + 56L;
        return iterator;
    }

    internal static unsafe ServerDataIFFINS_Hotspot.DeviceSetting* DereferenceIterator(NativeLayouts.bej* iterator)
    {
        return *(ServerDataIFFINS_Hotspot.DeviceSetting**)iterator;
    }

    /// <summary>
    /// Indexes from the vector's first word with a 24-byte stride and no bounds check. For example,
    /// position 3 is the base plus 72 bytes.
    /// </summary>
    internal static unsafe NativeLayouts.mm* ElementAt(NativeLayouts.bet* vector, ulong _Pos)
    {
        return (NativeLayouts.mm*)(*(byte**)vector + _Pos * 24ul);
    }

    internal static unsafe void DestroyVector(NativeLayouts.bet* vector)
    {
        nzw(vector);
    }

    internal static unsafe ServerDataIFFINS_Hotspot.DeviceSetting* ElementAt(NativeLayouts.beq* vector, ulong _Pos)
    {
        return (ServerDataIFFINS_Hotspot.DeviceSetting*)(*(byte**)vector + _Pos * 56ul);
    }

    /// <summary>
    /// Starts the iterator at the vector's first element by copying its data pointer.
    /// </summary>
    internal static unsafe NativeLayouts.bej* MakeIterator(NativeLayouts.beq* vector, NativeLayouts.bej* result)
    {
        *(long*)result = *(long*)vector;
        return result;
    }

    internal static unsafe void PushBack(NativeLayouts.beq* vector, ServerDataIFFINS_Hotspot.DeviceSetting* _Val)
    {
        nzn(vector, _Val);
    }

    internal static unsafe void DestroyVector(NativeLayouts.beq* vector)
    {
        nzx(vector);
    }

    internal static unsafe void TidyContainer(NativeLayouts.NativeBlock16Bytes26* container)
    {
        nzq((NativeLayouts.bfc*)container, (NativeLayouts.bfg*)container);
    }

    /// <summary>
    /// Byte vector indexing: position 5 is the data pointer plus 5 bytes, with no bounds check.
    /// </summary>
    internal static unsafe byte* ElementAt(NativeLayouts.mm* vector, ulong _Pos)
    {
        return *(byte**)vector + _Pos;
    }

    internal static unsafe byte* GetData(NativeLayouts.mm* vector)
    {
        return *(byte**)vector;
    }

    internal static unsafe void PushBack(NativeLayouts.mm* vector, byte* _Val)
    {
        nzu(vector, _Val);
    }

    /// <summary>
    /// Stores only the element pointer. The vector argument is accepted and never read.
    /// </summary>
    internal static unsafe NativeLayouts.bek* InitVectorIterator(NativeLayouts.bek* iterator, ServerDataIFFINS_Hotspot.DeviceSetting* _Parg, NativeLayouts._Container_base0* _Pvector)
    {
        *(ServerDataIFFINS_Hotspot.DeviceSetting**)iterator = _Parg;
        return iterator;
    }

    internal static unsafe void DestroyTrivial(NativeLayouts.bfn* value)
    {
    }

    /// <summary>
    /// The guard's first word points at a vector. When it is non-zero, the vector is destroyed with
    /// nzw, the same routine DestroyVector uses. The other RunTidyGuard overloads use nzx and ojd
    /// in the same way.
    /// </summary>
    internal static unsafe void RunTidyGuard(NativeLayouts.NativeBlock8Bytes22* guard)
    {
        ulong target = (ulong)(*(long*)guard);
        if (target != 0ul)
        {
            nzw((NativeLayouts.bet*)target);
        }
    }

    /// <summary>
    /// Writes the result of obp into the head word. MakeIterator later reads that word to start
    /// iteration.
    /// </summary>
    internal static unsafe void InitContainerHead(NativeLayouts.NativeBlock16Bytes48* container)
    {
        *(long*)container = obp((NativeLayouts.bfd*)container);
    }

    internal static unsafe void RunTidyGuard(NativeLayouts.bfq* guard)
    {
        ulong target = (ulong)(*(long*)guard);
        if (target != 0ul)
        {
            nzx((NativeLayouts.beq*)target);
        }
    }

    internal static unsafe void InitContainerHead(NativeLayouts.NativeBlock16Bytes26* container)
    {
        *(long*)container = obq((NativeLayouts.bfg*)container);
    }

    internal static unsafe void DestroyHolder(NativeLayouts.bfs* holder)
    {
        obs((NativeLayouts.bfo*)holder);
    }

    /// <summary>
    /// Matches the 64-byte Allocate limit on the bfd view of this container: 288230376151711743 ×
    /// 64 fits in a ulong.
    /// </summary>
    internal static unsafe ulong MaxElementCount(NativeLayouts.NativeBlock16Bytes48* container)
    {
        return 288230376151711743ul;
    }

    /// <summary>
    /// Matches the 24-byte stride of ElementAt for this vector and the limit in the 24-byte
    /// Allocate.
    /// </summary>
    internal static unsafe ulong MaxElementCount(NativeLayouts.bet* vector)
    {
        return 768614336404564650ul;
    }

    internal static unsafe ulong MaxElementCount(NativeLayouts.beq* vector)
    {
        return 329406144173384850ul;
    }

    /// <summary>
    /// 64-byte elements. Counts above ulong.MaxValue / 64 go to hoe.
    /// </summary>
    internal static unsafe NativeLayouts.bez* Allocate(NativeLayouts.bfd* allocator, ulong _Count)
    {
        if (_Count > 288230376151711743ul)
        {
            hoe();
        }
        return (NativeLayouts.bez*)AllocateRawStorage(_Count * 64ul);
    }

    /// <summary>
    /// 56-byte DeviceSetting elements, with the same limit that MaxElementCount reports for the
    /// vector.
    /// </summary>
    internal static unsafe ServerDataIFFINS_Hotspot.DeviceSetting* Allocate(NativeLayouts.bff* allocator, ulong _Count)
    {
        if (_Count > 329406144173384850ul)
        {
            hoe();
        }
        return (ServerDataIFFINS_Hotspot.DeviceSetting*)AllocateRawStorage(_Count * 56ul);
    }

    /// <summary>
    /// 88-byte elements. 209622091746699450 × 88 = 18446744073709551600 fits in a ulong.
    /// </summary>
    internal static unsafe NativeLayouts.bfb* Allocate(NativeLayouts.bfg* allocator, ulong _Count)
    {
        if (_Count > 209622091746699450ul)
        {
            hoe();
        }
        return (NativeLayouts.bfb*)AllocateRawStorage(_Count * 88ul);
    }

    internal static unsafe void DestroyHolder(NativeLayouts.bfx* holder)
    {
        ocv((NativeLayouts.bfw*)holder);
    }

    /// <summary>
    /// 24-byte elements, matching the stride ElementAt uses on bet vectors.
    /// </summary>
    internal static unsafe NativeLayouts.mm* Allocate(NativeLayouts.beu* allocator, ulong _Count)
    {
        if (_Count > 768614336404564650ul)
        {
            hoe();
        }
        return (NativeLayouts.mm*)AllocateRawStorage(_Count * 24ul);
    }

    internal static unsafe ulong MaxElementCount(NativeLayouts.NativeBlock16Bytes26* container)
    {
        return 209622091746699450ul;
    }

    /// <summary>
    /// Forwards to ReleaseContainerProxy through the bgk layout.
    /// </summary>
    internal static unsafe void DestroyProxyOwner(NativeLayouts.bgf* owner)
    {
        ReleaseContainerProxy((NativeLayouts.bgk*)owner);
    }

    internal static unsafe SocketConnection* GetSocketConnection(NativeLayouts.bge* holder)
    {
        return *(SocketConnection**)holder;
    }

    /// <summary>
    /// Runs ody on the owner first, then detaches and frees the 16-byte proxy its first word points
    /// to.
    /// </summary>
    internal static unsafe void ReleaseContainerProxy(NativeLayouts.bgk* owner)
    {
        ody(owner);
        // The proxy pointer is read after ody, so that value is the one freed.
        NativeLayouts._Container_proxy* proxy = *(NativeLayouts._Container_proxy**)owner;
        *(long*)owner = 0L;
        // The owner's slot has already been zeroed, so the owner no longer refers to the freed
        // proxy.
        delete((void*)proxy, 16ul);
    }

    /// <summary>
    /// A holder has a connection when its first word is non-zero. GetSocketConnection returns that
    /// same word as a pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasSocketConnection(NativeLayouts.bge* holder)
    {
        return *(long*)holder != 0L;
    }

    /// <summary>
    /// Subtracts the raw 64-bit counts, for example 1500 − 200 = 1300, and writes the result into
    /// the caller's storage. There is no overflow check.
    /// </summary>
    internal static unsafe NativeLayouts.chrono.dh* SubtractTimePoints(NativeLayouts.chrono.dh* result, NativeLayouts.chrono.dh* _Left, NativeLayouts.chrono.dh* _Right)
    {
        *(long*)result = *(long*)_Left - *(long*)_Right;
        return result;
    }

    /// <summary>
    /// 16-byte proxy storage. 1152921504606846975 × 16 = 18446744073709551600 fits in a ulong.
    /// </summary>
    internal static unsafe NativeLayouts._Container_proxy* Allocate(NativeLayouts.bgp* allocator, ulong _Count)
    {
        if (_Count > 1152921504606846975ul)
        {
            hoe();
        }
        return (NativeLayouts._Container_proxy*)AllocateRawStorage(_Count * 16ul);
    }

    /// <summary>
    /// Reports the same limit as the 88-byte Allocate overloads.
    /// </summary>
    internal static unsafe ulong MaxElementCount(NativeLayouts.bgq* container)
    {
        return 209622091746699450ul;
    }

    internal static unsafe NativeLayouts.bge* Allocate(NativeLayouts.bgo* allocator, ulong _Count)
    {
        if (_Count > 1152921504606846975ul)
        {
            hoe();
        }
        return (NativeLayouts.bge*)AllocateRawStorage(_Count * 16ul);
    }

    /// <summary>
    /// Forwards to CopyPointerRangeUnchecked, which hands the range to ofo. The result is the
    /// pointer ofo returns.
    /// </summary>
    internal static unsafe NativeLayouts.bge** CopyPointerRange(NativeLayouts.bge** _First, NativeLayouts.bge** _Last, NativeLayouts.bge** _Dest)
    {
        return CopyPointerRangeUnchecked(_First, _Last, _Dest);
    }

    internal static unsafe ulong MaxElementCount(NativeLayouts.bgz* container)
    {
        return 2305843009213693951ul;
    }

    /// <summary>
    /// Calls ofn with the guarded target only when the guard still holds a non-zero pointer.
    /// </summary>
    internal static unsafe void RunClearGuard(NativeLayouts.bgi._Clear_guard* guard)
    {
        ulong target = (ulong)(*(long*)guard);
        if (target != 0ul)
        {
            ofn(target);
        }
    }

    internal static unsafe NativeLayouts.bgr* Allocate(NativeLayouts.bgv* allocator, ulong _Count)
    {
        if (_Count > 209622091746699450ul)
        {
            hoe();
        }
        return (NativeLayouts.bgr*)AllocateRawStorage(_Count * 88ul);
    }

    /// <summary>
    /// Matches the 16-byte allocation limit used for proxies.
    /// </summary>
    internal static unsafe ulong MaxElementCount(NativeLayouts.bgk* container)
    {
        return 1152921504606846975ul;
    }

    internal static unsafe NativeLayouts.bge** CopyPointerRangeUnchecked(NativeLayouts.bge** _First, NativeLayouts.bge** _Last, NativeLayouts.bge** _Dest)
    {
        return ofo(_First, _Last, _Dest);
    }

    /// <summary>
    /// The two 8-byte Allocate overloads below share this limit, ulong.MaxValue / 8 rounded down.
    /// </summary>
    internal static unsafe NativeLayouts.bge** Allocate(NativeLayouts.bgy* allocator, ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
        {
            hoe();
        }
        return (NativeLayouts.bge**)AllocateRawStorage(_Count * 8ul);
    }

    internal static unsafe NativeLayouts.bgd* Allocate(NativeLayouts.bha* allocator, ulong _Count)
    {
        if (_Count > 2305843009213693951ul)
        {
            hoe();
        }
        return (NativeLayouts.bgd*)AllocateRawStorage(_Count * 8ul);
    }

    internal static unsafe void DestroyTrivial(NativeLayouts.bhb* value)
    {
    }

    /// <summary>
    /// Same computation as DiffTime. This pair and the GetCurrentTimeValue helper below repeat the
    /// C runtime calls above.
    /// </summary>
    internal static double DiffTimeSeconds(long _Time1, long _Time2)
    {
        return _difftime64(_Time1, _Time2);
    }

    internal static unsafe long GetCurrentTimeValue(long* _Time)
    {
        return _time64(_Time);
    }

    /// <summary>
    /// Reads the first 4 bytes of the setting as an int.
    /// </summary>
    internal static unsafe int GetDeviceSettingValue(ServerDataIFMcProtocol_HotSpot.DeviceSetting* setting)
    {
        return *(int*)setting;
    }

    /// <summary>
    /// Same socket call as the FINS overload. The server argument is ignored here too.
    /// </summary>
    internal static unsafe ulong CreateSocket(ServerDataIFMcProtocol_HotSpot* server, int socketType)
    {
        return socket(2, socketType, 0);
    }

    internal static unsafe void DestroyContainer(NativeLayouts.bhi* container)
    {
        TidyContainer((NativeLayouts.NativeBlock16Bytes41*)container);
    }

    /// <summary>
    /// Returns -1 whatever arguments are passed. None of them is read.
    /// </summary>
    internal static unsafe int McProtocolRequestUnsupported(ServerDataIFMcProtocol_HotSpot* server, NativeLayouts.rw* nodeIdVec, NativeLayouts.hf* dataValue, NativeLayouts.tu* dataTable)
    {
        return -1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(NativeLayouts.bhg* iterator, NativeLayouts.bhg* _Right)
    {
        return *(long*)iterator != *(long*)_Right;
    }

    /// <summary>
    /// Same 56-byte step as the FINS iterator, matching the McProtocol ElementAt stride.
    /// </summary>
    internal static unsafe NativeLayouts.bhf* AdvanceIterator(NativeLayouts.bhf* iterator)
    {
        *(long*)iterator = *(long*)iterator + 56L;
        return iterator;
    }

    internal static unsafe ServerDataIFMcProtocol_HotSpot.DeviceSetting* DereferenceIterator(NativeLayouts.bhf* iterator)
    {
        return *(ServerDataIFMcProtocol_HotSpot.DeviceSetting**)iterator;
    }

    internal static unsafe NativeLayouts.bhj* AdvanceIterator(NativeLayouts.bhj* iterator)
    {
        oju((NativeLayouts.bht*)iterator);
        return iterator;
    }

    /// <summary>
    /// The value sits 32 bytes past the node address held in the iterator.
    /// </summary>
    internal static unsafe NativeLayouts.bhl* GetNodeValue(NativeLayouts.bhj* iterator)
    {
        return (NativeLayouts.bhl*)(*(long*)iterator + 32L);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(NativeLayouts.NativeBlock8Bytes30* iterator, NativeLayouts.NativeBlock8Bytes30* _Right)
    {
        return *(long*)iterator != *(long*)_Right;
    }

    /// <summary>
    /// Starts iteration at the container's head word, the one InitContainerHead writes with oke.
    /// </summary>
    internal static unsafe NativeLayouts.bhj* MakeIterator(NativeLayouts.NativeBlock16Bytes41* container, NativeLayouts.bhj* result)
    {
        *(long*)result = *(long*)container;
        return result;
    }

    internal static unsafe void TidyContainer(NativeLayouts.NativeBlock16Bytes41* container)
    {
        oiw((NativeLayouts.bhp*)container, (NativeLayouts.bhq*)container);
    }

    /// <summary>
    /// 56-byte stride with no bounds check. For example, position 2 is the base plus 112 bytes.
    /// </summary>
    internal static unsafe ServerDataIFMcProtocol_HotSpot.DeviceSetting* ElementAt(NativeLayouts.bhk* vector, ulong _Pos)
    {
        return (ServerDataIFMcProtocol_HotSpot.DeviceSetting*)(*(byte**)vector + _Pos * 56ul);
    }

    internal static unsafe NativeLayouts.bhf* MakeIterator(NativeLayouts.bhk* vector, NativeLayouts.bhf* result)
    {
        *(long*)result = *(long*)vector;
        return result;
    }

    internal static unsafe void PushBack(NativeLayouts.bhk* vector, ServerDataIFMcProtocol_HotSpot.DeviceSetting* _Val)
    {
        oiy(vector, _Val);
    }

    internal static unsafe void DestroyVector(NativeLayouts.bhk* vector)
    {
        ojd(vector);
    }

    internal static unsafe void DestroyHolder(NativeLayouts.bgz* holder)
    {
        oje(holder);
    }

    internal static unsafe void DestroyHolder(NativeLayouts.bgq* holder)
    {
        ojf(holder);
    }

    /// <summary>
    /// Stores only the element pointer. The vector argument is unused.
    /// </summary>
    internal static unsafe NativeLayouts.bhg* InitVectorIterator(NativeLayouts.bhg* iterator, ServerDataIFMcProtocol_HotSpot.DeviceSetting* _Parg, NativeLayouts._Container_base0* _Pvector)
    {
        *(ServerDataIFMcProtocol_HotSpot.DeviceSetting**)iterator = _Parg;
        return iterator;
    }

    /// <summary>
    /// Zeroes only the first 4 bytes, read as a float. The rest of the pair is left as it was.
    /// </summary>
    internal static unsafe NativeLayouts.bgs* InitLoadFactor(NativeLayouts.bgs* pair)
    {
        *(float*)pair = 0f;
        return pair;
    }

    /// <summary>
    /// Copies the range with okd and returns the end of the written range. For example, a 10-byte
    /// source gives _Dest + 10. The allocator argument is not used.
    /// </summary>
    internal static unsafe byte* CopyBytes(byte* _First, byte* _Last, byte* _Dest, NativeLayouts.mn* _Al)
    {
        okd(_First, _Last, _Dest);
        return _Dest + (_Last - _First);
    }

    internal static unsafe void RunTidyGuard(NativeLayouts.NativeBlock8Bytes01* guard)
    {
        ulong target = (ulong)(*(long*)guard);
        if (target != 0ul)
        {
            ojd((NativeLayouts.bhk*)target);
        }
    }

    internal static unsafe void InitContainerHead(NativeLayouts.NativeBlock16Bytes41* container)
    {
        *(long*)container = oke((NativeLayouts.bhq*)container);
    }

    internal static unsafe void DestroyHolder(NativeLayouts.bhz* holder)
    {
        okf((NativeLayouts.bhx*)holder);
    }

    /// <summary>
    /// Matches the 88-byte Allocate on the bhq view of this container.
    /// </summary>
    internal static unsafe ulong MaxElementCount(NativeLayouts.NativeBlock16Bytes41* container)
    {
        return 209622091746699450ul;
    }

    internal static unsafe ulong MaxElementCount(NativeLayouts.bhk* vector)
    {
        return 329406144173384850ul;
    }

    /// <summary>
    /// 88-byte nodes. Counts above ulong.MaxValue / 88 go to hoe.
    /// </summary>
    internal static unsafe NativeLayouts.bho* Allocate(NativeLayouts.bhq* allocator, ulong _Count)
    {
        if (_Count > 209622091746699450ul)
        {
            hoe();
        }
        return (NativeLayouts.bho*)AllocateRawStorage(_Count * 88ul);
    }

    internal static unsafe ServerDataIFMcProtocol_HotSpot.DeviceSetting* Allocate(NativeLayouts.bhs* allocator, ulong _Count)
    {
        if (_Count > 329406144173384850ul)
        {
            hoe();
        }
        return (ServerDataIFMcProtocol_HotSpot.DeviceSetting*)AllocateRawStorage(_Count * 56ul);
    }

    /// <summary>
    /// Forwards the attribute pointers and resource to omd and returns the target so the caller can
    /// use it directly.
    /// </summary>
    internal static unsafe nanodbc.connection.attribute* ConstructAttribute(nanodbc.connection.attribute* target, int* attribute, int* string_length, NativeLayouts.xe* resource)
    {
        omd((nanodbc.attribute*)target, attribute, string_length, resource);
        return target;
    }

    /// <summary>
    /// Each DestroyHashTable overload casts to its own 16-byte view and calls the matching
    /// TidyHashTable. That overload passes the same address twice, under the table and allocator
    /// layouts.
    /// </summary>
    internal static unsafe void DestroyHashTable(NativeLayouts.bis* table)
    {
        TidyHashTable((NativeLayouts.NativeBlock16Bytes18*)table);
    }

    internal static unsafe void DestroyHashTable(NativeLayouts.biu* table)
    {
        TidyHashTable((NativeLayouts.NativeBlock16Bytes21*)table);
    }

    internal static unsafe void DestroyHashTable(NativeLayouts.biv* table)
    {
        TidyHashTable((NativeLayouts.NativeBlock16Bytes19*)table);
    }

    internal static unsafe void DestroyHashTable(NativeLayouts.biw* table)
    {
        TidyHashTable((NativeLayouts.NativeBlock16Bytes20*)table);
    }

    internal static unsafe void DestroyHashTable(NativeLayouts.bix* table)
    {
        TidyHashTable((NativeLayouts.NativeBlock16Bytes16*)table);
    }

    internal static unsafe void DestroyHashTable(NativeLayouts.biy* table)
    {
        TidyHashTable((NativeLayouts.NativeBlock16Bytes17*)table);
    }

    internal static unsafe void DestroyHashTable(NativeLayouts.bjb* table)
    {
        TidyHashTable((NativeLayouts.NativeBlock16Bytes35*)table);
    }

    /// <summary>
    /// Passes the result's first word and 0 to ong and returns its boolean answer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CheckResult(nanodbc.result* result)
    {
        return ong(*(long*)result, 0L);
    }

    internal static unsafe void TidyHashTable(NativeLayouts.NativeBlock16Bytes35* table)
    {
        ost((NativeLayouts.blz*)table, (NativeLayouts.bma*)table);
    }

    internal static unsafe void TidyHashTable(NativeLayouts.NativeBlock16Bytes17* table)
    {
        osw((NativeLayouts.bkm*)table, (NativeLayouts.bmc*)table);
    }

    internal static unsafe void TidyHashTable(NativeLayouts.NativeBlock16Bytes16* table)
    {
        osy((NativeLayouts.bme*)table, (NativeLayouts.bmf*)table);
    }

    internal static unsafe void TidyHashTable(NativeLayouts.NativeBlock16Bytes20* table)
    {
        osz((NativeLayouts.bmg*)table, (NativeLayouts.bmh*)table);
    }

    internal static unsafe void TidyHashTable(NativeLayouts.NativeBlock16Bytes19* table)
    {
        ota((NativeLayouts.bmi*)table, (NativeLayouts.bmj*)table);
    }

    internal static unsafe void TidyHashTable(NativeLayouts.NativeBlock16Bytes21* table)
    {
        otb((NativeLayouts.bmk*)table, (NativeLayouts.bml*)table);
    }

    internal static unsafe void TidyHashTable(NativeLayouts.NativeBlock16Bytes18* table)
    {
        otc((NativeLayouts.bmn*)table, (NativeLayouts.bmo*)table);
    }

    /// <summary>
    /// Returns 0 and never reads the converter.
    /// </summary>
    internal static unsafe int CodecvtEncoding(NativeLayouts.bkk* converter)
    {
        return 0;
    }

    /// <summary>
    /// Reports 6 as the maximum length and ignores the converter.
    /// </summary>
    internal static unsafe int CodecvtMaxLength(NativeLayouts.bkk* converter)
    {
        return 6;
    }

    /// <summary>
    /// Always reports false, so callers may not skip conversion.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CodecvtAlwaysNoConversion(NativeLayouts.bkk* converter)
    {
        return false;
    }

    /// <summary>
    /// Delegates length computation over [_First1, _Last1) for at most _Count units to orn.
    /// </summary>
    internal static unsafe int CodecvtLength(NativeLayouts.bkk* converter, _Mbstatet* _State, sbyte* _First1, sbyte* _Last1, ulong _Count)
    {
        return orn(converter, _State, _First1, _Last1, _Count);
    }

    /// <summary>
    /// Sets _Mid2 to _First2, so no bytes are written to the output range. Returns the status value
    /// 3.
    /// </summary>
    internal static unsafe int CodecvtUnshift(NativeLayouts.bkk* converter, _Mbstatet* state, sbyte* _First2, sbyte* last, sbyte** _Mid2)
    {
        *_Mid2 = _First2;
        return 3;
    }

    internal static unsafe void DestroyHolder(NativeLayouts.bir* holder)
    {
        ouz(holder);
    }

    /// <summary>
    /// Copy-assigns through two steps: ipl on the target, then ipm from the source.
    /// </summary>
    internal static unsafe NativeLayouts.dd* AssignFrom(NativeLayouts.dd* target, NativeLayouts.dd* _Right)
    {
        // Self-assignment returns at once. Otherwise ipl would run on the object before ipm reads
        // it as the source.
        if (target == _Right)
        {
            return target;
        }
        ipl(target);
        ipm(target, _Right);
        return target;
    }

    /// <summary>
    /// The ReleaseBlock overloads come in pairs that forward to the same routine. For example, bkn
    /// and blx both end in oxa, and bkp and blw both end in owz.
    /// </summary>
    internal static unsafe void ReleaseBlock(NativeLayouts.bkn* block)
    {
        oxa((NativeLayouts.bne*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.bkp* block)
    {
        owz((NativeLayouts.bnd*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.bkr* block)
    {
        owy((NativeLayouts.bnc*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.bkt* block)
    {
        owx((NativeLayouts.bnb*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.bkv* block)
    {
        oww((NativeLayouts.bna*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.bkx* block)
    {
        owv((NativeLayouts.bmz*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.bkz* block)
    {
        owu((NativeLayouts.bmy*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.blb* block)
    {
        owt((NativeLayouts.bmx*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.bld* block)
    {
        ows((NativeLayouts.bmw*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.blf* block)
    {
        owr((NativeLayouts.bmv*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.blh* block)
    {
        owq((NativeLayouts.bmu*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.bln* block)
    {
        owq((NativeLayouts.bmu*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.blo* block)
    {
        owr((NativeLayouts.bmv*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.blp* block)
    {
        ows((NativeLayouts.bmw*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.blq* block)
    {
        owt((NativeLayouts.bmx*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.blr* block)
    {
        owu((NativeLayouts.bmy*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.bls* block)
    {
        owv((NativeLayouts.bmz*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.blt* block)
    {
        oww((NativeLayouts.bna*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.blu* block)
    {
        owx((NativeLayouts.bnb*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.blv* block)
    {
        owy((NativeLayouts.bnc*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.blw* block)
    {
        owz((NativeLayouts.bnd*)block);
    }

    internal static unsafe void ReleaseBlock(NativeLayouts.blx* block)
    {
        oxa((NativeLayouts.bne*)block);
    }

    /// <summary>
    /// Builds the buffer through pbx with the value and length pointer, then returns the target.
    /// </summary>
    internal static unsafe NativeLayouts.xf* ConstructBuffer(NativeLayouts.xf* target, NativeLayouts.bif value, ulong* length)
    {
        pbx((NativeLayouts.xh*)target, value, length);
        return target;
    }

    /// <summary>
    /// Runs onf on the owned result before returning its 72 bytes to delete. A null holder does
    /// nothing.
    /// </summary>
    internal static unsafe void DeleteResultImpl(NativeLayouts.bmr* holder)
    {
        nanodbc.result.result_impl* impl = *(nanodbc.result.result_impl**)holder;
        if (impl != null)
        {
            onf(impl);
            delete((void*)impl, 72ul);
        }
    }

    /// <summary>
    /// Same pattern for the statement: omn runs first, then its 152 bytes are freed.
    /// </summary>
    internal static unsafe void DeleteStatementImpl(NativeLayouts.bms* holder)
    {
        nanodbc.statement.statement_impl* impl = *(nanodbc.statement.statement_impl**)holder;
        if (impl != null)
        {
            omn(impl);
            delete((void*)impl, 152ul);
        }
    }

    /// <summary>
    /// Connection teardown: omg, then a 40-byte delete. It is skipped when the pointer is null.
    /// </summary>
    internal static unsafe void DeleteConnectionImpl(NativeLayouts.bmt* holder)
    {
        nanodbc.connection.connection_impl* impl = *(nanodbc.connection.connection_impl**)holder;
        if (impl != null)
        {
            omg(impl);
            delete((void*)impl, 40ul);
        }
    }

    /// <summary>
    /// Each DeleteBuffer frees the stored pointer with a fixed size only when it is non-zero. The
    /// sizes are 4 here, 8 for blg, ble and blc, and 2 for bkw and bku.
    /// </summary>
    internal static unsafe void DeleteBuffer(NativeLayouts.bli* holder)
    {
        ulong buffer = (ulong)(*(long*)holder);
        if (buffer != 0ul)
        {
            delete((void*)buffer, 4ul);
        }
    }

    internal static unsafe void DeleteBuffer(NativeLayouts.blg* holder)
    {
        ulong buffer = (ulong)(*(long*)holder);
        if (buffer != 0ul)
        {
            delete((void*)buffer, 8ul);
        }
    }

    internal static unsafe void DeleteBuffer(NativeLayouts.ble* holder)
    {
        ulong buffer = (ulong)(*(long*)holder);
        if (buffer != 0ul)
        {
            delete((void*)buffer, 8ul);
        }
    }

    internal static unsafe void DeleteBuffer(NativeLayouts.blc* holder)
    {
        ulong buffer = (ulong)(*(long*)holder);
        if (buffer != 0ul)
        {
            delete((void*)buffer, 8ul);
        }
    }

    internal static unsafe void DeleteBuffer(NativeLayouts.bla* holder)
    {
        ulong buffer = (ulong)(*(long*)holder);
        if (buffer != 0ul)
        {
            delete((void*)buffer, 4ul);
        }
    }

    internal static unsafe void DeleteBuffer(NativeLayouts.bky* holder)
    {
        ulong buffer = (ulong)(*(long*)holder);
        if (buffer != 0ul)
        {
            delete((void*)buffer, 4ul);
        }
    }

    /// <summary>
    /// 2-byte release. The bku overload below matches it.
    /// </summary>
    internal static unsafe void DeleteBuffer(NativeLayouts.bkw* holder)
    {
        ulong buffer = (ulong)(*(long*)holder);
        if (buffer != 0ul)
        {
            delete((void*)buffer, 2ul);
        }
    }

    internal static unsafe void DeleteBuffer(NativeLayouts.bku* holder)
    {
        ulong buffer = (ulong)(*(long*)holder);
        if (buffer != 0ul)
        {
            delete((void*)buffer, 2ul);
        }
    }
}
