/*
 * Reads and writes the fields of several request and response message types at fixed byte offsets
 * inside each object, and adds tree-node, date-comparison and string-conversion helpers. Each copy
 * routine first copies the shared response part through eay and then the type's own fields at the
 * same offsets in both objects. Methods that take a key or an ELNONO_AppMsg pass a fixed per-type
 * number to dnc or dne. Incoming byte values are turned into enums by the bConvert* functions,
 * usually with a logged error on failure. The string helpers write into a buffer that starts as an
 * inline fixed array and moves to the heap when the text does not fit.
 */
using System;
using Utility;
using Shared500;
using FLResourcesTypes;
using ErrHand500;

namespace NetSvr500
{
    internal partial class Module1
    {
        /// <summary>
        /// Stores the name into the command's field at offset 244 through exn rather than as a raw
        /// pointer store, so exn's copy rules apply.
        /// </summary>
        internal static unsafe void cdf(CRequestCreateCFlowCmd* self, ATL.bp* name)
        {
            exn((ATL.bp*)((nint)self + 244), name);
        }

        /// <summary>
        /// Copies the address into the response field at offset 20 with dcp and leaves the status
        /// byte at offset 32 untouched.
        /// </summary>
        internal static unsafe void cdh(CRequestCreateCFlowRsp* self, COmegaAddress* address)
        {
            dcp((COmegaAddress*)((nint)self + 20), address);
        }

        internal static unsafe void cdj(CRequestCreateCFlowRsp* self, byte s)
        {
            *(byte*)((nint)self + 32) = s;
        }

        /// <summary>
        /// Returns the status byte at offset 32, which is set by cdj or copied by cdm.
        /// </summary>
        internal static unsafe byte cdk(CRequestCreateCFlowRsp* self)
        {
            return *(byte*)((nint)self + 32);
        }

        /// <summary>
        /// Assignment: eay copies the shared response part, then the address at offset 20 and the
        /// status byte at offset 32 are copied. It returns self so calls can chain.
        /// </summary>
        internal static unsafe CRequestCreateCFlowRsp* cdm(CRequestCreateCFlowRsp* self, CRequestCreateCFlowRsp* other)
        {
            eay((COmegaRsp*)self, (COmegaRsp*)other);
            dcp((COmegaAddress*)((nint)self + 20), (COmegaAddress*)((nint)other + 20));
            *(byte*)((nint)self + 32) = *(byte*)((nint)other + 32);
            return self;
        }

        internal static unsafe CRuntimeClass* cdo()
        {
            return dlj();
        }

        /// <summary>
        /// Passes the fixed number 129 with the key to dnc. The same command type uses 130 in cdv.
        /// </summary>
        internal static unsafe void cdt(CRequestCreateCFlowCmd* self, ushort uiwKey)
        {
            dnc((COmegaCmd*)self, 129, uiwKey);
        }

        internal static unsafe bool cdv(CRequestCreateCFlowCmd* self, ELNONO_AppMsg* pIAM)
        {
            return dne((COmegaCmd*)self, 130, pIAM);
        }

        internal static unsafe CRuntimeClass* cdy()
        {
            return eau();
        }

        internal static unsafe byte ceg(CRequestCreateCloneRsp* self)
        {
            return *(byte*)((nint)self + 20);
        }

        internal static unsafe void ceh(CRequestCreateCloneRsp* self, byte status)
        {
            *(byte*)((nint)self + 20) = status;
        }

        internal static unsafe CRuntimeClass* cel()
        {
            return dlj();
        }

        /// <summary>
        /// Same pattern as cdt, with 141 here and 142 in cer.
        /// </summary>
        internal static unsafe void ceq(CRequestCreateCloneCmd* self, ushort uiwKey)
        {
            dnc((COmegaCmd*)self, 141, uiwKey);
        }

        internal static unsafe bool cer(CRequestCreateCloneCmd* self, ELNONO_AppMsg* pIAM)
        {
            return dne((COmegaCmd*)self, 142, pIAM);
        }

        internal static unsafe CRuntimeClass* ceu()
        {
            return eau();
        }

        /// <summary>
        /// Assignment copies the base part through eay, then the single operation byte at offset
        /// 20.
        /// </summary>
        internal static unsafe CRequestCtrlOpRsp* cfb(CRequestCtrlOpRsp* self, CRequestCtrlOpRsp* other)
        {
            eay((COmegaRsp*)self, (COmegaRsp*)other);
            *(byte*)((nint)self + 20) = *(byte*)((nint)other + 20);
            return self;
        }

        internal static unsafe CRuntimeClass* cfd()
        {
            return dlj();
        }

        /// <summary>
        /// The operation byte lives at offset 244 and the int set by cfj at offset 248. cfk reads
        /// the byte back from 244.
        /// </summary>
        internal static unsafe void cfi(CRequestCtrlOpCmd* self, byte eOperation)
        {
            *(byte*)((nint)self + 244) = eOperation;
        }

        internal static unsafe void cfj(CRequestCtrlOpCmd* self, int functionality)
        {
            *(int*)((nint)self + 248) = functionality;
        }

        internal static unsafe byte cfk(CRequestCtrlOpCmd* self)
        {
            return *(byte*)((nint)self + 244);
        }

        internal static unsafe CRuntimeClass* cfn()
        {
            return eau();
        }

        internal static unsafe byte cfr(CRequestCtrlOpRsp* self)
        {
            return *(byte*)((nint)self + 20);
        }

        internal static unsafe void cfs(CRequestCtrlOpRsp* self, byte uibOperation)
        {
            *(byte*)((nint)self + 20) = uibOperation;
        }

        /// <summary>
        /// Passes 0 as the extra fourth argument of the five-parameter cft, so callers that omit it
        /// get that value.
        /// </summary>
        internal static unsafe bool cft(COmegaNetwork* pNetServer, CSysProcAddress* cSpaAddr, byte oper, CWaitCursor* wait)
        {
            return cft(pNetServer, cSpaAddr, oper, 0, wait);
        }

        internal static unsafe void cfv(CRequestDBDataRsp* self, byte uibResult)
        {
            *(byte*)((nint)self + 20) = uibResult;
        }

        /// <summary>
        /// Copies the result byte at 20, the int at 24 and the file id at 28 through dhs, in that
        /// order after the base part.
        /// </summary>
        internal static unsafe CRequestDBDataRsp* cfx(CRequestDBDataRsp* self, CRequestDBDataRsp* other)
        {
            eay((COmegaRsp*)self, (COmegaRsp*)other);
            *(byte*)((nint)self + 20) = *(byte*)((nint)other + 20);
            *(int*)((nint)self + 24) = *(int*)((nint)other + 24);
            dhs((COmegaFileID*)((nint)self + 28), (COmegaFileID*)((nint)other + 28));
            return self;
        }

        internal static unsafe CRuntimeClass* cfz()
        {
            return dlj();
        }

        /// <summary>
        /// The DB command fields are start time at 284, record count at 280, request type at 244
        /// and field count at 248. cgj to cgm read the same offsets.
        /// </summary>
        internal static unsafe void cge(CRequestDBDataCmd* self, uint uilStartTime)
        {
            *(uint*)((nint)self + 284) = uilStartTime;
        }

        internal static unsafe void cgf(CRequestDBDataCmd* self, ushort uiwNumberOfRecords)
        {
            *(ushort*)((nint)self + 280) = uiwNumberOfRecords;
        }

        internal static unsafe void cgg(CRequestDBDataCmd* self, ENUM_DB_REQUEST_TYPE eDBRequestType)
        {
            *(int*)((nint)self + 244) = (int)eDBRequestType;
        }

        internal static unsafe void cgh(CRequestDBDataCmd* self, byte uibNumberOfFields)
        {
            *(byte*)((nint)self + 248) = uibNumberOfFields;
        }

        internal static unsafe uint cgj(CRequestDBDataCmd* self)
        {
            return *(uint*)((nint)self + 284);
        }

        internal static unsafe ushort cgk(CRequestDBDataCmd* self)
        {
            return *(ushort*)((nint)self + 280);
        }

        internal static unsafe ENUM_DB_REQUEST_TYPE cgl(CRequestDBDataCmd* self)
        {
            return (ENUM_DB_REQUEST_TYPE)(*(int*)((nint)self + 244));
        }

        internal static unsafe byte cgm(CRequestDBDataCmd* self)
        {
            return *(byte*)((nint)self + 248);
        }

        /// <summary>
        /// Returns the address just past the field-count byte, not a copy of the bytes, so writes
        /// through it change the command itself.
        /// </summary>
        internal static unsafe byte* cgn(CRequestDBDataCmd* self)
        {
            return (byte*)((nint)self + 249);
        }

        internal static unsafe CRuntimeClass* cgq()
        {
            return eau();
        }

        /// <summary>
        /// cgv and cgw both read the file id at offset 28. dhw yields its ushort part and dhu its
        /// data volume.
        /// </summary>
        internal static unsafe ushort cgv(CRequestDBDataRsp* self)
        {
            return dhw((COmegaFileID*)((nint)self + 28));
        }

        internal static unsafe ENUM_DATA_VOLUME cgw(CRequestDBDataRsp* self)
        {
            return dhu((COmegaFileID*)((nint)self + 28));
        }

        internal static unsafe byte cgx(CRequestDBDataRsp* self)
        {
            return *(byte*)((nint)self + 20);
        }

        /// <summary>
        /// Reads the int at offset 24, the field cha stores the end time into and cfx copies.
        /// </summary>
        internal static unsafe uint cgy(CRequestDBDataRsp* self)
        {
            return *(uint*)((nint)self + 24);
        }

        /// <summary>
        /// Fills the file id at offset 28 in two steps: first the network address through dib, then
        /// the local id through dia.
        /// </summary>
        internal static unsafe void cgz(CRequestDBDataRsp* self, COmegaAddress* cNet, ushort uiwLocalFileID)
        {
            COmegaFileID* fileId = (COmegaFileID*)((nint)self + 28);
            dib(fileId, cNet);
            dia(fileId, uiwLocalFileID);
        }

        internal static unsafe void cha(CRequestDBDataRsp* self, uint uilEndTime)
        {
            *(uint*)((nint)self + 24) = uilEndTime;
        }

        /// <summary>
        /// Reads offset 20 as a byte, so any nonzero value counts as true, while chi writes a C#
        /// bool there.
        /// </summary>
        internal static unsafe bool chh(CRequestDeleteHistoryRsp* self)
        {
            return *(byte*)((nint)self + 20) != 0;
        }

        internal static unsafe void chi(CRequestDeleteHistoryRsp* self, bool valid)
        {
            *(bool*)((nint)self + 20) = valid;
        }

        internal static unsafe CRequestDeleteHistoryRsp* chk(CRequestDeleteHistoryRsp* self, CRequestDeleteHistoryRsp* other)
        {
            eay((COmegaRsp*)self, (COmegaRsp*)other);
            *(byte*)((nint)self + 20) = *(byte*)((nint)other + 20);
            return self;
        }

        internal static unsafe CRuntimeClass* chm()
        {
            return dlj();
        }

        /// <summary>
        /// Unlike cdt and ceq, this also keeps the key at offset 94 before handing it to dnc with
        /// the number 131. cht uses 132.
        /// </summary>
        internal static unsafe void chr(CRequestDeleteHistoryCmd* self, ushort uiwKey)
        {
            *(ushort*)((nint)self + 94) = uiwKey;
            dnc((COmegaCmd*)self, 131, uiwKey);
        }

        internal static unsafe bool cht(CRequestDeleteHistoryCmd* self, ELNONO_AppMsg* pIAM)
        {
            return dne((COmegaCmd*)self, 132, pIAM);
        }

        internal static unsafe CRuntimeClass* chw()
        {
            return eau();
        }

        /// <summary>
        /// Uses the same layout as cfx: a byte at 20, an int at 24 and a file id at 28.
        /// </summary>
        internal static unsafe CRequestDiagnosticRsp* cid(CRequestDiagnosticRsp* self, CRequestDiagnosticRsp* other)
        {
            eay((COmegaRsp*)self, (COmegaRsp*)other);
            *(byte*)((nint)self + 20) = *(byte*)((nint)other + 20);
            *(int*)((nint)self + 24) = *(int*)((nint)other + 24);
            dhs((COmegaFileID*)((nint)self + 28), (COmegaFileID*)((nint)other + 28));
            return self;
        }

        internal static unsafe CRuntimeClass* cif()
        {
            return dlj();
        }

        /// <summary>
        /// The command keeps its diagnostic type at offset 244, and the response keeps its own copy
        /// at offset 24, which cit reads.
        /// </summary>
        internal static unsafe void cik(CRequestDiagnosticCmd* self, ENUM_DIAG_TYPE eDiagType)
        {
            *(int*)((nint)self + 244) = (int)eDiagType;
        }

        internal static unsafe ENUM_DIAG_TYPE cil(CRequestDiagnosticCmd* self)
        {
            return (ENUM_DIAG_TYPE)(*(int*)((nint)self + 244));
        }

        internal static unsafe CRuntimeClass* cio()
        {
            return eau();
        }

        internal static unsafe byte cis(CRequestDiagnosticRsp* self)
        {
            return *(byte*)((nint)self + 20);
        }

        internal static unsafe ENUM_DIAG_TYPE cit(CRequestDiagnosticRsp* self)
        {
            return (ENUM_DIAG_TYPE)(*(int*)((nint)self + 24));
        }

        internal static unsafe ushort civ(CRequestDiagnosticRsp* self)
        {
            return dhw((COmegaFileID*)((nint)self + 28));
        }

        internal static unsafe bool ciw(CRequestDiagnosticRsp* self, byte uibResult)
        {
            return true;
        }

        /// <summary>
        /// Converts the incoming byte straight into the enum field at offset 24. On failure it logs
        /// error 5042 and returns false, and whatever bConvertDiagType left at offset 24 stays.
        /// </summary>
        internal static unsafe bool cix(CRequestDiagnosticRsp* self, byte uibDiagType)
        {
            bool converted = true;
            if (bConvertDiagType(uibDiagType, (ENUM_DIAG_TYPE*)((nint)self + 24)) == false)
            {
                vLogError((ENUM_ERR)5042);
                converted = false;
            }

            return converted;
        }

        /// <summary>
        /// Builds the file id at offset 28 like cgz: address through dib, then local id through
        /// dia.
        /// </summary>
        internal static unsafe void ciy(CRequestDiagnosticRsp* self, COmegaAddress* cNet, ushort uiwLocalFileID)
        {
            COmegaFileID* fileId = (COmegaFileID*)((nint)self + 28);
            dib(fileId, cNet);
            dia(fileId, uiwLocalFileID);
        }

        /// <summary>
        /// This response has an int result at 20 and its file id at 24, four bytes earlier than in
        /// cfx and cid.
        /// </summary>
        internal static unsafe CRequestDirectoryRsp* cjb(CRequestDirectoryRsp* self, CRequestDirectoryRsp* other)
        {
            eay((COmegaRsp*)self, (COmegaRsp*)other);
            *(int*)((nint)self + 20) = *(int*)((nint)other + 20);
            dhs((COmegaFileID*)((nint)self + 24), (COmegaFileID*)((nint)other + 24));
            return self;
        }

        internal static unsafe CRuntimeClass* cjd()
        {
            return dlj();
        }

        internal static unsafe void cji(CRequestDirectoryCmd* self, ENUM_DATA_VOLUME eVolume)
        {
            *(int*)((nint)self + 244) = (int)eVolume;
        }

        internal static unsafe ENUM_DATA_VOLUME cjj(CRequestDirectoryCmd* self)
        {
            return (ENUM_DATA_VOLUME)(*(int*)((nint)self + 244));
        }

        internal static unsafe CRuntimeClass* cjm()
        {
            return eau();
        }

        /// <summary>
        /// Returns bConvertFileResults's outcome directly and, unlike clm and coc, logs nothing on
        /// failure.
        /// </summary>
        internal static unsafe bool cjq(CRequestDirectoryRsp* self, byte uibResult)
        {
            return bConvertFileResults(uibResult, (ENUM_FILE_RESULTS*)((nint)self + 20));
        }

        internal static unsafe ENUM_FILE_RESULTS cjr(CRequestDirectoryRsp* self)
        {
            return (ENUM_FILE_RESULTS)(*(int*)((nint)self + 20));
        }

        internal static unsafe void cjs(CRequestDirectoryRsp* self, COmegaAddress* cNet, ushort uiwDirectoryFileID)
        {
            COmegaFileID* fileId = (COmegaFileID*)((nint)self + 24);
            dib(fileId, cNet);
            dia(fileId, uiwDirectoryFileID);
        }

        /// <summary>
        /// Returns the address of the embedded file id, so changes made through it change the
        /// response.
        /// </summary>
        internal static unsafe COmegaFileID* cjt(CRequestDirectoryRsp* self)
        {
            return (COmegaFileID*)((nint)self + 24);
        }

        /// <summary>
        /// Assignment copies the byte at 20, the ushort at 22, the 50-byte block at offsets 24 to
        /// 73, the packet number at 74 and the result int at 76.
        /// </summary>
        internal static unsafe CFileReceiveRsp* cjw(CFileReceiveRsp* self, CFileReceiveRsp* other)
        {
            eay((COmegaRsp*)self, (COmegaRsp*)other);
            *(byte*)((nint)self + 20) = *(byte*)((nint)other + 20);
            *(ushort*)((nint)self + 22) = *(ushort*)((nint)other + 22);
            byte* target = (byte*)((nint)self + 24);
            uint remaining;
            // This difference lets one pointer walk both objects: target plus offset addresses the
            // byte at the same position inside other.
            nint offset = (nint)other - (nint)self;
            // The 50 bytes end at offset 73, just before the ushort at 74 that is copied after the
            // loop.
            remaining = 50u;
            do
            {
                *target = *(byte*)(offset + (nint)target);
                target++;
                remaining--;
            } while (remaining > 0u);

            *(ushort*)((nint)self + 74) = *(ushort*)((nint)other + 74);
            *(int*)((nint)self + 76) = *(int*)((nint)other + 76);
            return self;
        }

        internal static unsafe CRuntimeClass* cjy()
        {
            return dlj();
        }

        internal static unsafe void ckc(std.fn* _Left)
        {
            clt((std.fs*)_Left, (std.fu*)_Left);
        }

        internal static unsafe void cke(CFileReceiveCmd* self, ushort uiwLocalFileID)
        {
            *(ushort*)((nint)self + 258) = uiwLocalFileID;
        }

        internal static unsafe void ckf(CFileReceiveCmd* self, ushort uiwSpaceErrorRetryLimit)
        {
            *(ushort*)((nint)self + 252) = uiwSpaceErrorRetryLimit;
        }

        /// <summary>
        /// A negative timeout is ignored and leaves the value at offset 272 as it was. Zero and
        /// positive values are stored.
        /// </summary>
        internal static unsafe void ckg(CFileReceiveCmd* self, int iInterpacketTimeout)
        {
            if (iInterpacketTimeout >= 0)
            {
                *(int*)((nint)self + 272) = iInterpacketTimeout;
            }
        }

        internal static unsafe ushort ckh(CFileReceiveCmd* self)
        {
            return *(ushort*)((nint)self + 258);
        }

        /// <summary>
        /// cki and ckj read the ushorts at 254 and 256, next to the local file id at 258 that cke
        /// sets.
        /// </summary>
        internal static unsafe ushort cki(CFileReceiveCmd* self)
        {
            return *(ushort*)((nint)self + 254);
        }

        internal static unsafe ushort ckj(CFileReceiveCmd* self)
        {
            return *(ushort*)((nint)self + 256);
        }

        internal static unsafe uint ckk(CFileReceiveCmd* self)
        {
            return *(uint*)((nint)self + 260);
        }

        /// <summary>
        /// ckl and ckm read the flag bytes at 268 and 269, where any nonzero value counts as true.
        /// </summary>
        internal static unsafe bool ckl(CFileReceiveCmd* self)
        {
            return *(byte*)((nint)self + 268) != 0;
        }

        internal static unsafe bool ckm(CFileReceiveCmd* self)
        {
            return *(byte*)((nint)self + 269) != 0;
        }

        internal static unsafe ENUM_FILE_TRANSFER_ERROR ckn(CFileReceiveCmd* self)
        {
            return (ENUM_FILE_TRANSFER_ERROR)(*(int*)((nint)self + 280));
        }

        internal static unsafe bool ckp(CFileReceiveCmd* self)
        {
            return true;
        }

        /// <summary>
        /// True only when the int at offset 80 equals what dlo returns for the same object viewed
        /// as a COmegaCmd.
        /// </summary>
        internal static unsafe bool ckq(CFileReceiveCmd* self)
        {
            return *(int*)((nint)self + 80) == dlo((COmegaCmd*)self);
        }

        internal static unsafe CRuntimeClass* cla()
        {
            return eau();
        }

        internal static unsafe byte cle(CFileReceiveRsp* self)
        {
            return *(byte*)((nint)self + 20);
        }

        internal static unsafe ushort clf(CFileReceiveRsp* self)
        {
            return *(ushort*)((nint)self + 22);
        }

        /// <summary>
        /// Packs the file index and volume into one value as index times 4 plus the volume byte,
        /// truncated to ushort. Index 3 with volume 2 gives 14. Index 16384 gives 65536 plus the
        /// volume, which wraps to just the volume.
        /// </summary>
        internal static unsafe ushort clg(CFileReceiveRsp* self)
        {
            return (ushort)(*(ushort*)((nint)self + 22) * 4 + *(byte*)((nint)self + 20));
        }

        internal static unsafe ENUM_FILE_RESULTS clh(CFileReceiveRsp* self)
        {
            return (ENUM_FILE_RESULTS)(*(int*)((nint)self + 76));
        }

        /// <summary>
        /// Returns the address of the 50-byte block at offset 24, the same block cjw copies.
        /// </summary>
        internal static unsafe byte* cli(CFileReceiveRsp* self)
        {
            return (byte*)((nint)self + 24);
        }

        internal static unsafe ushort clj(CFileReceiveRsp* self)
        {
            return *(ushort*)((nint)self + 74);
        }

        internal static unsafe void clk(CFileReceiveRsp* self, byte uibFileVolume)
        {
            *(byte*)((nint)self + 20) = uibFileVolume;
        }

        internal static unsafe void cll(CFileReceiveRsp* self, ushort uiwFileIndex)
        {
            *(ushort*)((nint)self + 22) = uiwFileIndex;
        }

        /// <summary>
        /// Writes the converted result to offset 76, which clh reads, and logs error 5037 when
        /// conversion fails.
        /// </summary>
        internal static unsafe bool clm(CFileReceiveRsp* self, byte uibResult)
        {
            bool converted = true;
            if (bConvertFileResults(uibResult, (ENUM_FILE_RESULTS*)((nint)self + 76)) == false)
            {
                vLogError((ENUM_ERR)5037);
                converted = false;
            }

            return converted;
        }

        internal static unsafe void clo(CFileReceiveRsp* self, ushort uiwPacketNumber)
        {
            *(ushort*)((nint)self + 74) = uiwPacketNumber;
        }

        /// <summary>
        /// Stores only the node pointer in the first field of self. _Plist is not kept.
        /// </summary>
        internal static unsafe std.ft* clp(std.ft* self, std.fr* _Pnode, std.fs* _Plist)
        {
            *(std.fr**)self = _Pnode;
            return self;
        }

        /// <summary>
        /// Allocates one node through clx, points its three pointer fields at itself and sets both
        /// flag bytes at 12 and 13 to 1. cmf stops at any node whose byte 13 is nonzero, so this
        /// node ends its walk.
        /// </summary>
        internal static unsafe std.fr* clu(std.fu* _Al)
        {
            std.fr* node = clx(_Al, 1u);
            *(std.fr**)node = node;
            *(std.fr**)((nint)node + 4) = node;
            *(std.fr**)((nint)node + 8) = node;
            *(sbyte*)((nint)node + 12) = 1;
            *(sbyte*)((nint)node + 13) = 1;
            return node;
        }

        internal static unsafe void clv(std.fw* _Left)
        {
            clz((std.fx*)_Left);
        }

        /// <summary>
        /// Allocates room for _Count nodes of 24 bytes. Counts above 178956970 go to bwd first,
        /// because 178956970 × 24 = 4294967280 is the largest such product that fits a uint.
        /// </summary>
        internal static unsafe std.fr* clx(std.fu* self, uint _Count)
        {
            if (_Count > 178956970u)
            {
                bwd();
            }

            uint size = _Count * 24u;
            void* memory;
            // Requests of 4096 bytes or more go through bwl and smaller ones through @new, while a
            // zero size returns null without allocating. One node needs 24 bytes, so it takes the
            // @new path.
            if (size >= 4096u)
            {
                memory = bwl(size);
            }
            else
            {
                if (size != 0u)
                {
                    memory = @new(size);
                }
                else
                {
                    memory = null;
                }
            }

            return (std.fr*)memory;
        }

        internal static unsafe void cly(std.fy* _Left)
        {
            clz((std.fx*)_Left);
        }

        /// <summary>
        /// Releases the 24-byte block whose pointer is at offset 4 and does nothing when that
        /// pointer is null.
        /// </summary>
        internal static unsafe void clz(std.fx* self)
        {
            void* buffer = *(void**)((nint)self + 4);
            if (buffer != null)
            {
                delete(buffer, 24u);
            }
        }

        /// <summary>
        /// Frees every node reachable from _Rootnode until it meets a node whose byte 13 is
        /// nonzero, such as the one clu builds. Each pass first recurses into the pointer at offset
        /// 8, then follows the pointer at offset 0 and deletes the node it left. Recursion depth
        /// therefore follows the offset-8 chains, while offset-0 chains are handled by the loop.
        /// </summary>
        internal static unsafe void cmf(std.fs* self, std.fu* _Al, std.fr* _Rootnode)
        {
            if (*(sbyte*)((nint)_Rootnode + 13) == 0)
            {
                do
                {
                    cmf(self, _Al, *(std.fr**)((nint)_Rootnode + 8));
                    std.fr* node = _Rootnode;
                    _Rootnode = *(std.fr**)_Rootnode;
                    delete((void*)node, 24u);
                } while (*(sbyte*)((nint)_Rootnode + 13) == 0);
            }
        }

        /// <summary>
        /// Returns true only when both dates have status 0 and self is later than date. Any other
        /// status on either side gives false.
        /// </summary>
        internal static unsafe bool cmj(ATL.COleDateTime* self, ATL.COleDateTime* date)
        {
            if (*(int*)((nint)self + 8) == 0 && 0 == *(int*)((nint)date + 8))
            {
                double other;
                double value = *(double*)self;
                double otherCeiling, otherAdjusted, valueCeiling, valueAdjusted;
                // Values at or below the small negative threshold are mirrored within their day:
                // -1.25 has ceiling -1 and becomes -1 - (-0.25) = -0.75, while -1.75 becomes
                // -0.25. After this, plain numeric order matches the order of the times.
                if (value > -5.787037037037037e-06)
                {
                    valueAdjusted = value;
                }
                else
                {
                    valueCeiling = Math.Ceiling(value);
                    valueAdjusted = valueCeiling - (value - valueCeiling);
                }

                other = *(double*)date;
                if (other > -5.787037037037037e-06)
                {
                    otherAdjusted = other;
                }
                else
                {
                    otherCeiling = Math.Ceiling(other);
                    double mirrored = otherCeiling - (other - otherCeiling);
                    otherAdjusted = mirrored;
                }

                int greater;
                if (valueAdjusted > otherAdjusted)
                {
                    greater = 1;
                }
                else
                {
                    greater = 0;
                }

                return greater != 0;
            }

            return false;
        }

        /// <summary>
        /// Equality test: the two statuses must match. With a shared status of 0 the values are
        /// compared with a tolerance, and any other shared status gives true only when it is 2.
        /// </summary>
        internal static unsafe bool cmk(ATL.COleDateTime* self, ATL.COleDateTime* date)
        {
            int status = *(int*)((nint)self + 8);
            if (status == *(int*)((nint)date + 8))
            {
                if (status == 0)
                {
                    double other;
                    double value = *(double*)self;
                    other = *(double*)date;
                    // Both inequalities are strict, so values that differ by exactly the constant
                    // count as not equal.
                    if (value + 5.787037037037037e-06 > other && value - 5.787037037037037e-06 < other)
                    {
                        return true;
                    }

                    return false;
                }

                return status == 2;
            }

            return false;
        }

        /// <summary>
        /// Assignment copies the byte at 20, the ushorts at 22 and 24, and the ints at 28, 32 and
        /// 36, which cnv, cnw and cnx read.
        /// </summary>
        internal static unsafe CFileSendRsp* cmn(CFileSendRsp* self, CFileSendRsp* other)
        {
            eay((COmegaRsp*)self, (COmegaRsp*)other);
            *(byte*)((nint)self + 20) = *(byte*)((nint)other + 20);
            *(ushort*)((nint)self + 22) = *(ushort*)((nint)other + 22);
            *(ushort*)((nint)self + 24) = *(ushort*)((nint)other + 24);
            *(int*)((nint)self + 28) = *(int*)((nint)other + 28);
            *(int*)((nint)self + 32) = *(int*)((nint)other + 32);
            *(int*)((nint)self + 36) = *(int*)((nint)other + 36);
            return self;
        }

        internal static unsafe CRuntimeClass* cmp()
        {
            return dlj();
        }

        /// <summary>
        /// Copies the given file id into the command's field at offset 292 through dhs. cna reads
        /// it back with dhw.
        /// </summary>
        internal static unsafe void cmu(CFileSendCmd* self, COmegaFileID* cNetworkFileID)
        {
            dhs((COmegaFileID*)((nint)self + 292), cNetworkFileID);
        }

        /// <summary>
        /// Stores the size and derives two counts: packets = ceil(size / 50), then the value at 256
        /// = ceil(packets × 1.5). A size of 120 gives ceil(2.4) = 3 packets and ceil(4.5) = 5. Both
        /// results are cast to ushort, so sizes above 3276750 wrap the packet count, and packet
        /// counts above 43690 wrap the second value.
        /// </summary>
        internal static unsafe void cmv(CFileSendCmd* self, uint uilFileSize)
        {
            *(uint*)((nint)self + 272) = uilFileSize;
            ushort packetCount = (ushort)(uint)Math.Ceiling(uilFileSize / 50d);
            *(ushort*)((nint)self + 268) = packetCount;
            *(ushort*)((nint)self + 256) = (ushort)(uint)Math.Ceiling(packetCount * 1.5);
        }

        /// <summary>
        /// Keeps only the pointer at offset 248. No file bytes are copied.
        /// </summary>
        internal static unsafe void cmw(CFileSendCmd* self, byte* pFileAddress)
        {
            *(byte**)((nint)self + 248) = pFileAddress;
        }

        internal static unsafe void cmx(CFileSendCmd* self, int iPacketDelay)
        {
            *(int*)((nint)self + 276) = iPacketDelay;
        }

        internal static unsafe void cmy(CFileSendCmd* self, ushort uiwSpaceErrorRetryLimit)
        {
            *(ushort*)((nint)self + 258) = uiwSpaceErrorRetryLimit;
        }

        /// <summary>
        /// A negative argument leaves its field unchanged. The retry limit is truncated to a short
        /// at offset 260, and the timeout goes to offset 264.
        /// </summary>
        internal static unsafe void cmz(CFileSendCmd* self, int iFILEOKRetryLimit, int iFILEOKTimeout)
        {
            if (iFILEOKRetryLimit >= 0)
            {
                *(short*)((nint)self + 260) = (short)iFILEOKRetryLimit;
            }

            if (iFILEOKTimeout >= 0)
            {
                *(int*)((nint)self + 264) = iFILEOKTimeout;
            }
        }

        internal static unsafe ushort cna(CFileSendCmd* self)
        {
            return dhw((COmegaFileID*)((nint)self + 292));
        }

        internal static unsafe ushort cnc(CFileSendCmd* self)
        {
            return *(ushort*)((nint)self + 268);
        }

        internal static unsafe ushort cnd(CFileSendCmd* self)
        {
            return *(ushort*)((nint)self + 270);
        }

        internal static unsafe uint cne(CFileSendCmd* self)
        {
            return *(uint*)((nint)self + 272);
        }

        /// <summary>
        /// True when the int at offset 308 is 4, 5 or 6. Subtracting 4 and comparing unsigned turns
        /// values below 4 into huge numbers, so one test checks both ends: 3 becomes 4294967295,
        /// which is false, and 6 becomes 2, which is true.
        /// </summary>
        internal static unsafe bool cnf(CFileSendCmd* self)
        {
            int inRange;
            if ((uint)(*(int*)((nint)self + 308) - 4) > 2u)
            {
                inRange = 0;
            }
            else
            {
                inRange = 1;
            }

            return inRange != 0;
        }

        internal static unsafe bool cng(CFileSendCmd* self)
        {
            return *(byte*)((nint)self + 312) != 0;
        }

        internal static unsafe bool cnh(CFileSendCmd* self)
        {
            return true;
        }

        internal static unsafe CRuntimeClass* cno()
        {
            return eau();
        }

        internal static unsafe byte cns(CFileSendRsp* self)
        {
            return *(byte*)((nint)self + 20);
        }

        internal static unsafe ushort cnt(CFileSendRsp* self)
        {
            return *(ushort*)((nint)self + 22);
        }

        /// <summary>
        /// Uses the same packing as clg: index times 4 plus volume, truncated to ushort.
        /// </summary>
        internal static unsafe ushort cnu(CFileSendRsp* self)
        {
            return (ushort)(*(ushort*)((nint)self + 22) * 4 + *(byte*)((nint)self + 20));
        }

        internal static unsafe ENUM_FILE_OPERATION cnv(CFileSendRsp* self)
        {
            return (ENUM_FILE_OPERATION)(*(int*)((nint)self + 28));
        }

        internal static unsafe ENUM_FILE_RESULTS cnw(CFileSendRsp* self)
        {
            return (ENUM_FILE_RESULTS)(*(int*)((nint)self + 32));
        }

        internal static unsafe ENUM_ERROR_CODE cnx(CFileSendRsp* self)
        {
            return (ENUM_ERROR_CODE)(*(int*)((nint)self + 36));
        }

        internal static unsafe ushort cny(CFileSendRsp* self)
        {
            return *(ushort*)((nint)self + 24);
        }

        internal static unsafe void cnz(CFileSendRsp* self, byte uibFileVolume)
        {
            *(byte*)((nint)self + 20) = uibFileVolume;
        }

        internal static unsafe void coa(CFileSendRsp* self, ushort uiwFileIndex)
        {
            *(ushort*)((nint)self + 22) = uiwFileIndex;
        }

        /// <summary>
        /// Writes the converted operation to offset 28 and logs error 5036 on failure. coc and cod
        /// follow the same pattern for offsets 32 and 36.
        /// </summary>
        internal static unsafe bool cob(CFileSendRsp* self, byte uibOperation)
        {
            bool converted = true;
            if (bConvertFileOperation(uibOperation, (ENUM_FILE_OPERATION*)((nint)self + 28)) == false)
            {
                vLogError((ENUM_ERR)5036);
                converted = false;
            }

            return converted;
        }

        internal static unsafe bool coc(CFileSendRsp* self, byte uibResult)
        {
            bool converted = true;
            if (bConvertFileResults(uibResult, (ENUM_FILE_RESULTS*)((nint)self + 32)) == false)
            {
                vLogError((ENUM_ERR)5037);
                converted = false;
            }

            return converted;
        }

        internal static unsafe bool cod(CFileSendRsp* self, byte uibError)
        {
            bool converted = true;
            if (bConvertErrorCode(uibError, (ENUM_ERROR_CODE*)((nint)self + 36)) == false)
            {
                vLogError((ENUM_ERR)5034);
                converted = false;
            }

            return converted;
        }

        internal static unsafe void coe(CFileSendRsp* self, ushort uiwPacketNumber)
        {
            *(ushort*)((nint)self + 24) = uiwPacketNumber;
        }

        /// <summary>
        /// Frees the buffer only when the pointer at offset 0 is not the inline buffer that starts
        /// at offset 4.
        /// </summary>
        internal static unsafe void cog(ATL.gl* self)
        {
            sbyte* buffer = *(sbyte**)self;
            if ((nint)buffer != (nint)self + 4)
            {
                free((void*)buffer);
            }
        }

        /// <summary>
        /// Converts a null-terminated wide string to code page nConvertCodePage into self's buffer.
        /// A null input stores a null pointer and converts nothing.
        /// </summary>
        internal static unsafe void coh(ATL.gl* self, char* psz, uint nConvertCodePage)
        {
            if (psz == null)
            {
                *(sbyte**)self = null;
            }
            else
            {
                int bufferLength, charCount;
                char* end = psz;
                if (*end != '\0')
                {
                    do
                    {
                        end++;
                    } while (*end != '\0');
                }

                // charCount includes the terminator, and four bytes are reserved per character.
                // "abc" gives 4 characters and 16 bytes, which fits the 128-byte inline buffer, so
                // coj allocates nothing.
                charCount = (int)(end - psz) + 1;
                bufferLength = charCount << 2;
                sbyte* fixedBuffer = (sbyte*)((nint)self + 4);
                coj((sbyte**)self, bufferLength, fixedBuffer, 128);
                if (0 == WideCharToMultiByte(nConvertCodePage, 0u, psz, charCount, *(sbyte**)self, bufferLength, null, null))
                {
                    bool converted = false;
                    // ERROR_INSUFFICIENT_BUFFER
                    if (GetLastError() == 122u)
                    {
                        // A null output with length 0 makes WideCharToMultiByte return the size it
                        // needs. The buffer is resized to that size and the conversion is run
                        // again.
                        bufferLength = WideCharToMultiByte(nConvertCodePage, 0u, psz, charCount, null, 0, null, null);
                        coj((sbyte**)self, bufferLength, fixedBuffer, 128);
                        converted = 0 != WideCharToMultiByte(nConvertCodePage, 0u, psz, charCount, *(sbyte**)self, bufferLength, null, null);
                    }

                    // On any other error, or if the retry also fails, the buffer goes through coi
                    // and the thread's last error is passed on through cok.
                    if (!converted)
                    {
                        coi(*(sbyte**)self, fixedBuffer, 128);
                        cok();
                    }
                }
            }
        }

        internal static unsafe void coi(sbyte* pBuff, sbyte* pszFixedBuffer, int nFixedBufferLength)
        {
            if (pBuff != pszFixedBuffer)
            {
                free((void*)pBuff);
            }
        }

        /// <summary>
        /// Points *ppBuff at a buffer of at least nLength bytes, choosing between the caller's
        /// fixed buffer and heap memory. Each invalid argument and each allocation failure is
        /// passed to bvv.
        /// </summary>
        internal static unsafe void coj(sbyte** ppBuff, int nLength, sbyte* pszFixedBuffer, int nFixedBufferLength)
        {
            // E_INVALIDARG
            if (ppBuff == null)
            {
                bvv(-2147024809);
            }

            if (nLength < 0)
            {
                bvv(-2147024809);
            }

            if (pszFixedBuffer == null)
            {
                bvv(-2147024809);
            }

            sbyte* current = *ppBuff;
            // There are four cases. A heap buffer that is too small is resized with _recalloc, and
            // a heap buffer whose contents now fit is freed in favour of the fixed buffer. A fixed
            // buffer that is too small is replaced by calloc, and otherwise the fixed buffer is
            // kept. A length equal to nFixedBufferLength counts as fitting.
            if (current != pszFixedBuffer)
            {
                if (nLength > nFixedBufferLength)
                {
                    sbyte* resized = (sbyte*)_recalloc(current, (uint)nLength, 1u);
                    // E_OUTOFMEMORY
                    if (resized == null)
                    {
                        bvv(-2147024882);
                    }

                    *ppBuff = resized;
                }
                else
                {
                    free(current);
                    *ppBuff = pszFixedBuffer;
                }
            }
            else
            {
                if (nLength > nFixedBufferLength)
                {
                    *ppBuff = (sbyte*)calloc((uint)nLength, 1u);
                }
                else
                {
                    *ppBuff = pszFixedBuffer;
                }
            }

            // This catches a null result from calloc, which has no check of its own above.
            if (*ppBuff == null)
            {
                bvv(-2147024882);
            }
        }

        /// <summary>
        /// Turns the thread's last Win32 error into an HRESULT-style value for bvv. Zero, and
        /// values that are negative as an int, pass through unchanged. Others keep their low 16
        /// bits with 2147942400 ORed in, so error 5 becomes 2147942405.
        /// </summary>
        internal static void cok()
        {
            uint error = GetLastError();
            uint hresult;
            if ((int)error <= 0)
            {
                hresult = error;
            }
            else
            {
                hresult = error & 65535u | 2147942400u;
            }

            bvv((int)hresult);
        }

        /// <summary>
        /// Tests only the low bit of the byte at offset 4. coq returns that whole byte signed, so
        /// values above 127 come back negative.
        /// </summary>
        internal static unsafe bool cop(CGenericData* self)
        {
            return (*(byte*)((nint)self + 4) & 1) != 0;
        }

        internal static unsafe sbyte coq(CGenericData* self)
        {
            return *(sbyte*)((nint)self + 4);
        }
    }
}
