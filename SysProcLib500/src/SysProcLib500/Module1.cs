/*
 * Provides assignment, equality, inequality and reset helpers for a family of fixed-layout
 * unmanaged records, reaching each member through a byte offset from the record's start pointer.
 * Single-member records are copied with eec (destination first), compared by testing ebg against
 * eed of the other side for zero, and reset with eeo. Composite records hand their parts to the
 * helpers of those parts, so a contact's copy and comparison run through the CComSpec and
 * CPhoneNumber helpers, and a list's run through the per-contact ones. The two list types hold
 * five slots at a fixed stride, and their indexed get and set helpers return false for any index
 * of five or more. The remaining helpers read raw ints at fixed offsets of larger records, either
 * returning them as uint or using them to decide whether cvm or cvr is called at all.
 */
namespace SysProcLib500
{
    internal partial class Module1
    {
        /// <summary>
        /// Returns true when the two CComStop values differ. Identical pointers give false without
        /// calling ebg; otherwise a nonzero ebg result counts as a difference.
        /// </summary>
        internal static unsafe bool cqz(CComStop* value, CComStop* other)
        {
            bool notEqual;
            if (value != other)
            {
                // The value side is passed as is and the other side goes through eed first; every
                // ebg call in this file follows this same argument pattern.
                int compareResult = ebg((ATL.bj*)value, eed((ATL.bk*)other));
                notEqual = compareResult != 0;
            }
            else
                notEqual = false;

            return notEqual;
        }

        /// <summary>
        /// Resets the single CComStop member through eeo, the same call cri makes for each of its
        /// three members.
        /// </summary>
        internal static unsafe void crc(CComStop* value)
        {
            eeo((ATL.bk*)value);
        }

        /// <summary>
        /// Assigns other into value member by member: the leading member at offset 0, the
        /// CComParity at +4 and the CComStop at +8 are each copied with eec, destination first.
        /// Returns value so callers can chain the result.
        /// </summary>
        internal static unsafe CComSpec* crd(CComSpec* value, CComSpec* other)
        {
            // When both pointers are the same record, nothing is copied and the record is left
            // exactly as it was.
            if (value != other)
            {
                eec((ATL.bj*)value, (ATL.bj*)other);
                // Members are found by fixed byte offsets, so this method, cre, cri and csd must
                // all agree on the layout: parity at +4, stop bits at +8.
                CComParity* otherParity = (CComParity*)((byte*)other + 4);
                CComParity* parity = (CComParity*)((byte*)value + 4);
                if (parity != otherParity)
                    eec((ATL.bj*)parity, (ATL.bj*)otherParity);
                CComStop* otherStopBits = (CComStop*)((byte*)other + 8);
                CComStop* stopBits = (CComStop*)((byte*)value + 8);
                if (stopBits != otherStopBits)
                    eec((ATL.bj*)stopBits, (ATL.bj*)otherStopBits);
            }
            return value;
        }

        /// <summary>
        /// Equality for CComSpec. All three members are compared, each by testing the ebg result
        /// for zero. The results are combined with the non-short-circuit &amp;, so every comparison
        /// still runs after an earlier mismatch.
        /// </summary>
        internal static unsafe bool cre(CComSpec* value, CComSpec* other)
        {
            // A record compared with itself is equal at once, and none of the member comparisons
            // run.
            if (value == other)
                return true;

            bool equal = ebg((ATL.bj*)value, eed((ATL.bk*)other)) == 0;

            CComParity* otherParity = (CComParity*)((byte*)other + 4);
            CComParity* parity = (CComParity*)((byte*)value + 4);
            bool parityEqual;
            if (parity == otherParity)
                parityEqual = true;
            else
                parityEqual = ebg((ATL.bj*)parity, eed((ATL.bk*)otherParity)) == 0;
            // Example: if the leading members match but the parities differ, equal becomes false &
            // true = false here. The stop-bit comparison below still runs before false is
            // returned.
            equal = parityEqual & equal;

            CComStop* otherStopBits = (CComStop*)((byte*)other + 8);
            CComStop* stopBits = (CComStop*)((byte*)value + 8);
            bool stopBitsEqual;
            if (stopBits == otherStopBits)
                stopBitsEqual = true;
            else
                stopBitsEqual = ebg((ATL.bj*)stopBits, eed((ATL.bk*)otherStopBits)) == 0;

            return stopBitsEqual & equal;
        }

        /// <summary>
        /// Inequality is defined as the exact negation of cre, so the two never disagree for the
        /// same pair.
        /// </summary>
        internal static unsafe bool crf(CComSpec* value, CComSpec* other)
        {
            return !cre(value, other);
        }

        /// <summary>
        /// Resets the three members at offsets 0, 4 and 8 in that order. csd makes the same three
        /// calls for the CComSpec embedded at offset 12 of a contact.
        /// </summary>
        internal static unsafe void cri(CComSpec* value)
        {
            eeo((ATL.bk*)value);
            eeo((ATL.bk*)((byte*)value + 4));
            eeo((ATL.bk*)((byte*)value + 8));
        }

        /// <summary>
        /// Single-member assignment for CTapID. The same pattern of skipping the copy when the
        /// pointers match and returning value recurs for CPassword, CSvrGroup, CTrigID, CNotifyID
        /// and CAlarmMsg below.
        /// </summary>
        internal static unsafe CTapID* crl(CTapID* value, CTapID* other)
        {
            if (value != other)
                eec((ATL.bj*)value, (ATL.bj*)other);
            return value;
        }

        /// <summary>
        /// Same pointer means equal without calling ebg; otherwise a zero from ebg means equal.
        /// </summary>
        internal static unsafe bool crm(CTapID* value, CTapID* other)
        {
            if (value == other)
                return true;
            return ebg((ATL.bj*)value, eed((ATL.bk*)other)) == 0;
        }

        /// <summary>
        /// Mirror of crm with the result inverted, so the same pointer gives false.
        /// </summary>
        internal static unsafe bool crn(CTapID* value, CTapID* other)
        {
            bool notEqual;
            if (value != other)
            {
                int compareResult = ebg((ATL.bj*)value, eed((ATL.bk*)other));
                notEqual = compareResult != 0;
            }
            else
                notEqual = false;

            return notEqual;
        }

        /// <summary>
        /// Resets the CTapID through eeo.
        /// </summary>
        internal static unsafe void crq(CTapID* value)
        {
            eeo((ATL.bk*)value);
        }

        /// <summary>
        /// Assigns a CPassword with eec, skipped when both pointers match, and returns value.
        /// </summary>
        internal static unsafe CPassword* crs(CPassword* value, CPassword* other)
        {
            if (value != other)
                eec((ATL.bj*)value, (ATL.bj*)other);
            return value;
        }

        /// <summary>
        /// Equal when the pointers match or when ebg returns zero.
        /// </summary>
        internal static unsafe bool crt(CPassword* value, CPassword* other)
        {
            if (value == other)
                return true;
            return ebg((ATL.bj*)value, eed((ATL.bk*)other)) == 0;
        }

        /// <summary>
        /// Inequality for CPassword; the same pointer gives false without a comparison.
        /// </summary>
        internal static unsafe bool cru(CPassword* value, CPassword* other)
        {
            bool notEqual;
            if (value != other)
            {
                int compareResult = ebg((ATL.bj*)value, eed((ATL.bk*)other));
                notEqual = compareResult != 0;
            }
            else
                notEqual = false;

            return notEqual;
        }

        /// <summary>
        /// Resets the CPassword through eeo.
        /// </summary>
        internal static unsafe void crx(CPassword* value)
        {
            eeo((ATL.bk*)value);
        }

        /// <summary>
        /// Copies a whole 32-byte CTapContact in this order: the CPhoneNumber at +4, the CComSpec
        /// at +12 through crd, the CTapID at +24, the CPassword at +28, and finally the single byte
        /// at offset 0. Returns value.
        /// </summary>
        internal static unsafe CTapContact* cry(CTapContact* value, CTapContact* other)
        {
            if (value != other)
            {
                CPhoneNumber* otherPhone = (CPhoneNumber*)((byte*)other + 4);
                CPhoneNumber* phone = (CPhoneNumber*)((byte*)value + 4);
                if (phone != otherPhone)
                {
                    // Besides its eec-copied member, a CPhoneNumber carries a byte at its own
                    // offset 4 (record byte 8), copied directly so that both parts of the entry
                    // move together. ctf, ctk and cti use the same two-step copy.
                    eec((ATL.bj*)phone, (ATL.bj*)otherPhone);
                    *((byte*)phone + 4) = *((byte*)otherPhone + 4);
                }
                // crd makes its own same-pointer check, so no guard is needed around this call.
                crd((CComSpec*)((byte*)value + 12), (CComSpec*)((byte*)other + 12));
                CTapID* otherTapID = (CTapID*)((byte*)other + 24);
                CTapID* tapID = (CTapID*)((byte*)value + 24);
                if (tapID != otherTapID)
                    eec((ATL.bj*)tapID, (ATL.bj*)otherTapID);
                CPassword* otherPassword = (CPassword*)((byte*)other + 28);
                CPassword* password = (CPassword*)((byte*)value + 28);
                if (password != otherPassword)
                    eec((ATL.bj*)password, (ATL.bj*)otherPassword);
                *(byte*)value = *(byte*)other;
            }
            return value;
        }

        /// <summary>
        /// Compares contacts part by part: the CPhoneNumber with cpg, the CComSpec with cre, the
        /// CTapID and CPassword with ebg, then the byte at offset 0 directly. As in cre, the
        /// results are combined with &amp;, so all comparisons run and any single mismatch makes
        /// the result false.
        /// </summary>
        internal static unsafe bool crz(CTapContact* value, CTapContact* other)
        {
            if (value == other)
                return true;

            bool equal = cpg((CPhoneNumber*)((byte*)value + 4), (CPhoneNumber*)((byte*)other + 4));
            equal = cre((CComSpec*)((byte*)value + 12), (CComSpec*)((byte*)other + 12)) & equal;

            CTapID* otherTapID = (CTapID*)((byte*)other + 24);
            CTapID* tapID = (CTapID*)((byte*)value + 24);
            bool tapIDEqual;
            if (tapID == otherTapID)
                tapIDEqual = true;
            else
                tapIDEqual = ebg((ATL.bj*)tapID, eed((ATL.bk*)otherTapID)) == 0;
            equal = tapIDEqual & equal;

            CPassword* otherPassword = (CPassword*)((byte*)other + 28);
            CPassword* password = (CPassword*)((byte*)value + 28);
            bool passwordEqual;
            if (password == otherPassword)
                passwordEqual = true;
            else
                passwordEqual = ebg((ATL.bj*)password, eed((ATL.bk*)otherPassword)) == 0;
            equal = passwordEqual & equal;

            // The byte at offset 0 is compared as a raw value, so two nonzero values such as 1 and
            // 2 count as unequal.
            bool enabledEqual = *(byte*)value == *(byte*)other;
            return equal & enabledEqual;
        }

        /// <summary>
        /// Defined as the negation of crz.
        /// </summary>
        internal static unsafe bool csa(CTapContact* value, CTapContact* other)
        {
            return !crz(value, other);
        }

        /// <summary>
        /// Resets every part of a contact in place: eeo on the CPhoneNumber with its byte at +4 set
        /// to 0, the three CComSpec members at 12, 16 and 20, the CTapID at 24 and the CPassword at
        /// 28, and the byte at offset 0 last.
        /// </summary>
        internal static unsafe void csd(CTapContact* value)
        {
            CPhoneNumber* phone = (CPhoneNumber*)((byte*)value + 4);
            eeo((ATL.bk*)phone);
            *((byte*)phone + 4) = 0;
            CComSpec* modem = (CComSpec*)((byte*)value + 12);
            eeo((ATL.bk*)modem);
            eeo((ATL.bk*)((byte*)modem + 4));
            eeo((ATL.bk*)((byte*)modem + 8));
            eeo((ATL.bk*)((byte*)value + 24));
            eeo((ATL.bk*)((byte*)value + 28));
            *(byte*)value = 0;
        }

        /// <summary>
        /// Assigns one five-contact list to another. Every destination slot is reset with csd
        /// first, then each slot is filled from the matching source slot with cry. Slot i starts at
        /// byte i*32, so slot 4 begins at 128 and the list spans 160 bytes.
        /// </summary>
        internal static unsafe CTapList* cse(CTapList* value, CTapList* other)
        {
            if (value != other)
            {
                // The reset pass covers all five slots before the copy pass starts.
                for (uint index = 0; index < 5u; index++)
                    csd((CTapContact*)((byte*)value + index * 32));
                for (uint index = 0; index < 5u; index++)
                    cry((CTapContact*)((byte*)value + index * 32), (CTapContact*)((byte*)other + index * 32));
            }
            return value;
        }

        /// <summary>
        /// Lists are equal only when crz reports all five slot pairs equal. Unlike crz itself, this
        /// returns false at the first mismatching slot, so later slots are not compared.
        /// </summary>
        internal static unsafe bool csf(CTapList* value, CTapList* other)
        {
            if (value == other)
                return true;

            for (uint index = 0; index < 5u; index++)
            {
                if (!crz((CTapContact*)((byte*)value + index * 32), (CTapContact*)((byte*)other + index * 32)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Defined as the negation of csf.
        /// </summary>
        internal static unsafe bool csg(CTapList* value, CTapList* other)
        {
            return !csf(value, other);
        }

        /// <summary>
        /// Stores a copy of TapContact into slot index of list. Indexes 0 to 4 are accepted; index
        /// 2, for example, writes at byte 64. Any index of 5 or more leaves the list untouched and
        /// returns false. Because index is unsigned, an int of -1 converted to uint becomes
        /// 4294967295 and is also rejected.
        /// </summary>
        internal static unsafe bool csj(CTapList* list, uint index, CTapContact* TapContact)
        {
            bool result;
            if (index < 5u)
            {
                cry((CTapContact*)((byte*)list + index * 32), TapContact);
                result = true;
            }
            else
                result = false;

            return result;
        }

        /// <summary>
        /// The slot count is the constant 5 and list is never read; this matches the bound checked
        /// by csj and csh.
        /// </summary>
        internal static unsafe int csk(CTapList* list)
        {
            return 5;
        }

        /// <summary>
        /// Clears the list by resetting each of the five contacts with csd, the same pass cse runs
        /// before copying.
        /// </summary>
        internal static unsafe void csl(CTapList* list)
        {
            for (uint index = 0; index < 5u; index++)
                csd((CTapContact*)((byte*)list + index * 32));
        }

        /// <summary>
        /// Read counterpart of csj: copies slot index of list out into TapContact, with the cry
        /// arguments reversed. An index of 5 or above returns false and leaves TapContact
        /// unchanged.
        /// </summary>
        internal static unsafe bool csh(CTapList* list, uint index, CTapContact* TapContact)
        {
            bool result;
            if (index < 5u)
            {
                cry(TapContact, (CTapContact*)((byte*)list + index * 32));
                result = true;
            }
            else
                result = false;

            return result;
        }

        /// <summary>
        /// Assigns a CTapProc by copying two parts: the CNotifyCtrl at offset 12 through cqd and
        /// the CTapList at offset 24 through cse. Bytes 0 to 11 are not copied by this method.
        /// </summary>
        internal static unsafe CTapProc* cso(CTapProc* value, CTapProc* other)
        {
            if (value != other)
            {
                cqd((CNotifyCtrl*)((byte*)value + 12), (CNotifyCtrl*)((byte*)other + 12));
                cse((CTapList*)((byte*)value + 24), (CTapList*)((byte*)other + 24));
            }
            return value;
        }

        /// <summary>
        /// Equal when both the CNotifyCtrl parts (by cqe) and the CTapList parts (by csf) match.
        /// Both comparisons run because &amp; is used.
        /// </summary>
        internal static unsafe bool csp(CTapProc* value, CTapProc* other)
        {
            if (value == other)
                return true;

            bool equal = cqe((CNotifyCtrl*)((byte*)value + 12), (CNotifyCtrl*)((byte*)other + 12));
            return csf((CTapList*)((byte*)value + 24), (CTapList*)((byte*)other + 24)) & equal;
        }

        /// <summary>
        /// Defined as the negation of csp.
        /// </summary>
        internal static unsafe bool csq(CTapProc* value, CTapProc* other)
        {
            return !csp(value, other);
        }

        /// <summary>
        /// Assigns a CSvrGroup with eec, skipping the copy when the pointers match.
        /// </summary>
        internal static unsafe CSvrGroup* csu(CSvrGroup* value, CSvrGroup* other)
        {
            if (value != other)
                eec((ATL.bj*)value, (ATL.bj*)other);
            return value;
        }

        /// <summary>
        /// CSvrGroup equality: the same pointer, or a zero result from ebg.
        /// </summary>
        internal static unsafe bool csv(CSvrGroup* value, CSvrGroup* other)
        {
            if (value == other)
                return true;
            return ebg((ATL.bj*)value, eed((ATL.bk*)other)) == 0;
        }

        /// <summary>
        /// CSvrGroup inequality; the same pointer gives false.
        /// </summary>
        internal static unsafe bool csw(CSvrGroup* value, CSvrGroup* other)
        {
            bool notEqual;
            if (value != other)
            {
                int compareResult = ebg((ATL.bj*)value, eed((ATL.bk*)other));
                notEqual = compareResult != 0;
            }
            else
                notEqual = false;

            return notEqual;
        }

        /// <summary>
        /// Assigns a CSvrProc with the same layout as cso: the CNotifyCtrl at offset 12 through
        /// cqd, then the CSvrGroup at offset 24 with eec called directly rather than through csu.
        /// </summary>
        internal static unsafe CSvrProc* cta(CSvrProc* value, CSvrProc* other)
        {
            if (value != other)
            {
                cqd((CNotifyCtrl*)((byte*)value + 12), (CNotifyCtrl*)((byte*)other + 12));
                CSvrGroup* otherServer = (CSvrGroup*)((byte*)other + 24);
                CSvrGroup* server = (CSvrGroup*)((byte*)value + 24);
                if (server != otherServer)
                    eec((ATL.bj*)server, (ATL.bj*)otherServer);
            }
            return value;
        }

        /// <summary>
        /// Compares the CNotifyCtrl parts with cqe and the CSvrGroup parts with ebg, combining them
        /// with &amp; so both run.
        /// </summary>
        internal static unsafe bool ctb(CSvrProc* value, CSvrProc* other)
        {
            if (value == other)
                return true;

            bool equal = cqe((CNotifyCtrl*)((byte*)value + 12), (CNotifyCtrl*)((byte*)other + 12));
            CSvrGroup* otherServer = (CSvrGroup*)((byte*)other + 24);
            CSvrGroup* server = (CSvrGroup*)((byte*)value + 24);
            bool serverEqual;
            if (server == otherServer)
                serverEqual = true;
            else
                serverEqual = ebg((ATL.bj*)server, eed((ATL.bk*)otherServer)) == 0;

            return serverEqual & equal;
        }

        /// <summary>
        /// Defined as the negation of ctb.
        /// </summary>
        internal static unsafe bool ctc(CSvrProc* value, CSvrProc* other)
        {
            return !ctb(value, other);
        }

        /// <summary>
        /// Assigns a five-entry CSmsList of 8-byte CPhoneNumber entries. Each destination entry is
        /// first reset (eeo, plus its byte at +4 set to 0), then each is copied from the same index
        /// in other, that byte included. Entry i sits at i*8, so entry 4 starts at byte 32 and the
        /// list spans 40 bytes.
        /// </summary>
        internal static unsafe CSmsList* ctf(CSmsList* value, CSmsList* other)
        {
            if (value != other)
            {
                for (uint index = 0; index < 5u; index++)
                {
                    CPhoneNumber* entry = (CPhoneNumber*)((byte*)value + index * 8);
                    eeo((ATL.bk*)entry);
                    *((byte*)entry + 4) = 0;
                }
                for (uint index = 0; index < 5u; index++)
                {
                    CPhoneNumber* entry = (CPhoneNumber*)((byte*)value + index * 8);
                    CPhoneNumber* source = (CPhoneNumber*)((byte*)other + index * 8);
                    if (entry != source)
                    {
                        eec((ATL.bj*)entry, (ATL.bj*)source);
                        *((byte*)entry + 4) = *((byte*)source + 4);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Lists are equal when cpg reports all five entry pairs equal; the loop stops at the first
        /// mismatch.
        /// </summary>
        internal static unsafe bool ctg(CSmsList* value, CSmsList* other)
        {
            if (value == other)
                return true;

            for (uint index = 0; index < 5u; index++)
            {
                if (!cpg((CPhoneNumber*)((byte*)value + index * 8), (CPhoneNumber*)((byte*)other + index * 8)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Defined as the negation of ctg.
        /// </summary>
        internal static unsafe bool cth(CSmsList* value, CSmsList* other)
        {
            return !ctg(value, other);
        }

        /// <summary>
        /// Writes PhoneNumber into entry index. Indexes 0 to 4 are accepted (index 1 lands at byte
        /// 8); anything larger returns false and leaves the list untouched. When PhoneNumber
        /// already points at that entry, the copy is skipped but the call still returns true.
        /// </summary>
        internal static unsafe bool ctk(CSmsList* list, uint index, CPhoneNumber* PhoneNumber)
        {
            bool result;
            if (index < 5u)
            {
                CPhoneNumber* entry = (CPhoneNumber*)((byte*)list + index * 8);
                if (entry != PhoneNumber)
                {
                    eec((ATL.bj*)entry, (ATL.bj*)PhoneNumber);
                    *((byte*)entry + 4) = *((byte*)PhoneNumber + 4);
                }
                result = true;
            }
            else
                result = false;

            return result;
        }

        /// <summary>
        /// The capacity is the constant 5 and list is not read; it matches the bound used by ctk
        /// and cti.
        /// </summary>
        internal static unsafe int ctl(CSmsList* list)
        {
            return 5;
        }

        /// <summary>
        /// Clears all five entries the same way the first loop of ctf does.
        /// </summary>
        internal static unsafe void ctm(CSmsList* list)
        {
            for (uint index = 0; index < 5u; index++)
            {
                CPhoneNumber* entry = (CPhoneNumber*)((byte*)list + index * 8);
                eeo((ATL.bk*)entry);
                *((byte*)entry + 4) = 0;
            }
        }

        /// <summary>
        /// Read counterpart of ctk: copies entry index out into PhoneNumber, both the eec-copied
        /// part and the byte at +4. Out-of-range indexes return false and leave PhoneNumber
        /// unchanged.
        /// </summary>
        internal static unsafe bool cti(CSmsList* list, uint index, CPhoneNumber* PhoneNumber)
        {
            bool result;
            if (index < 5u)
            {
                CPhoneNumber* entry = (CPhoneNumber*)((byte*)list + index * 8);
                if (PhoneNumber != entry)
                {
                    eec((ATL.bj*)PhoneNumber, (ATL.bj*)entry);
                    *((byte*)PhoneNumber + 4) = *((byte*)entry + 4);
                }
                result = true;
            }
            else
                result = false;

            return result;
        }

        /// <summary>
        /// Assigns a CSmsProc: the CNotifyCtrl at offset 12 through cqd and the CSmsList at offset
        /// 24 through ctf.
        /// </summary>
        internal static unsafe CSmsProc* cto(CSmsProc* value, CSmsProc* other)
        {
            if (value != other)
            {
                cqd((CNotifyCtrl*)((byte*)value + 12), (CNotifyCtrl*)((byte*)other + 12));
                ctf((CSmsList*)((byte*)value + 24), (CSmsList*)((byte*)other + 24));
            }
            return value;
        }

        /// <summary>
        /// Equal when cqe and ctg both report equal; &amp; makes both comparisons run.
        /// </summary>
        internal static unsafe bool ctp(CSmsProc* value, CSmsProc* other)
        {
            if (value == other)
                return true;

            bool equal = cqe((CNotifyCtrl*)((byte*)value + 12), (CNotifyCtrl*)((byte*)other + 12));
            return ctg((CSmsList*)((byte*)value + 24), (CSmsList*)((byte*)other + 24)) & equal;
        }

        /// <summary>
        /// Defined as the negation of ctp.
        /// </summary>
        internal static unsafe bool ctq(CSmsProc* value, CSmsProc* other)
        {
            return !ctp(value, other);
        }

        /// <summary>
        /// Assigns a CTrigID with eec unless both pointers match.
        /// </summary>
        internal static unsafe CTrigID* ctu(CTrigID* value, CTrigID* other)
        {
            if (value != other)
                eec((ATL.bj*)value, (ATL.bj*)other);
            return value;
        }

        /// <summary>
        /// CTrigID equality: the same pointer, or a zero result from ebg.
        /// </summary>
        internal static unsafe bool ctv(CTrigID* value, CTrigID* other)
        {
            if (value == other)
                return true;
            return ebg((ATL.bj*)value, eed((ATL.bk*)other)) == 0;
        }

        /// <summary>
        /// CTrigID inequality; the same pointer gives false.
        /// </summary>
        internal static unsafe bool ctw(CTrigID* value, CTrigID* other)
        {
            bool notEqual;
            if (value != other)
            {
                int compareResult = ebg((ATL.bj*)value, eed((ATL.bk*)other));
                notEqual = compareResult != 0;
            }
            else
                notEqual = false;

            return notEqual;
        }

        /// <summary>
        /// Assigns a CTriggerQualifier: the CSysProcAddress at its start is copied with eem, then
        /// the CTrigID at offset 32 with eec.
        /// </summary>
        internal static unsafe CTriggerQualifier* cub(CTriggerQualifier* value, CTriggerQualifier* other)
        {
            if (value != other)
            {
                eem((CSysProcAddress*)value, (CSysProcAddress*)other);
                CTrigID* otherTriggerID = (CTrigID*)((byte*)other + 32);
                CTrigID* triggerID = (CTrigID*)((byte*)value + 32);
                if (triggerID != otherTriggerID)
                    eec((ATL.bj*)triggerID, (ATL.bj*)otherTriggerID);
            }
            return value;
        }

        /// <summary>
        /// Compares the CSysProcAddress parts with eni first and returns false at once if they
        /// differ, so the CTrigID at offset 32 is compared only when the addresses match. Unlike
        /// cre, this method uses early returns.
        /// </summary>
        internal static unsafe bool cuc(CTriggerQualifier* value, CTriggerQualifier* other)
        {
            if (value == other)
                return true;

            if (!eni((CSysProcAddress*)value, (CSysProcAddress*)other))
                return false;

            CTrigID* otherTriggerID = (CTrigID*)((byte*)other + 32);
            CTrigID* triggerID = (CTrigID*)((byte*)value + 32);
            if (triggerID != otherTriggerID)
            {
                if (ebg((ATL.bj*)triggerID, eed((ATL.bk*)otherTriggerID)) != 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Defined as the negation of cuc.
        /// </summary>
        internal static unsafe bool cud(CTriggerQualifier* value, CTriggerQualifier* other)
        {
            return !cuc(value, other);
        }

        /// <summary>
        /// Assigns a CNotifyID with eec unless both pointers match.
        /// </summary>
        internal static unsafe CNotifyID* cuh(CNotifyID* value, CNotifyID* other)
        {
            if (value != other)
                eec((ATL.bj*)value, (ATL.bj*)other);
            return value;
        }

        /// <summary>
        /// CNotifyID equality: the same pointer, or a zero result from ebg.
        /// </summary>
        internal static unsafe bool cui(CNotifyID* value, CNotifyID* other)
        {
            if (value == other)
                return true;
            return ebg((ATL.bj*)value, eed((ATL.bk*)other)) == 0;
        }

        /// <summary>
        /// CNotifyID inequality; the same pointer gives false.
        /// </summary>
        internal static unsafe bool cuj(CNotifyID* value, CNotifyID* other)
        {
            bool notEqual;
            if (value != other)
            {
                int compareResult = ebg((ATL.bj*)value, eed((ATL.bk*)other));
                notEqual = compareResult != 0;
            }
            else
                notEqual = false;

            return notEqual;
        }

        /// <summary>
        /// Assigns a CAlarmMsg with eec unless both pointers match.
        /// </summary>
        internal static unsafe CAlarmMsg* cun(CAlarmMsg* value, CAlarmMsg* other)
        {
            if (value != other)
                eec((ATL.bj*)value, (ATL.bj*)other);
            return value;
        }

        /// <summary>
        /// CAlarmMsg equality: the same pointer, or a zero result from ebg.
        /// </summary>
        internal static unsafe bool cuo(CAlarmMsg* value, CAlarmMsg* other)
        {
            if (value == other)
                return true;
            return ebg((ATL.bj*)value, eed((ATL.bk*)other)) == 0;
        }

        /// <summary>
        /// CAlarmMsg inequality; the same pointer gives false.
        /// </summary>
        internal static unsafe bool cup(CAlarmMsg* value, CAlarmMsg* other)
        {
            bool notEqual;
            if (value != other)
            {
                int compareResult = ebg((ATL.bj*)value, eed((ATL.bk*)other));
                notEqual = compareResult != 0;
            }
            else
                notEqual = false;

            return notEqual;
        }

        /// <summary>
        /// Assigns a CDOAlarm. The CTriggerQualifier at offset 4 is copied inline with the same two
        /// steps as cub (eem, then eec for its CTrigID at record offset 36), followed by the
        /// CNotifyID at 40 and the CAlarmMsg at 44. Bytes 0 to 3 are not copied by this method.
        /// </summary>
        internal static unsafe CDOAlarm* cuu(CDOAlarm* value, CDOAlarm* other)
        {
            if (value != other)
            {
                CTriggerQualifier* otherTrigger = (CTriggerQualifier*)((byte*)other + 4);
                CTriggerQualifier* trigger = (CTriggerQualifier*)((byte*)value + 4);
                if (trigger != otherTrigger)
                {
                    eem((CSysProcAddress*)trigger, (CSysProcAddress*)otherTrigger);
                    CTrigID* otherTriggerID = (CTrigID*)((byte*)otherTrigger + 32);
                    CTrigID* triggerID = (CTrigID*)((byte*)trigger + 32);
                    if (triggerID != otherTriggerID)
                        eec((ATL.bj*)triggerID, (ATL.bj*)otherTriggerID);
                }
                CNotifyID* otherNotify = (CNotifyID*)((byte*)other + 40);
                CNotifyID* notify = (CNotifyID*)((byte*)value + 40);
                if (notify != otherNotify)
                    eec((ATL.bj*)notify, (ATL.bj*)otherNotify);
                CAlarmMsg* otherMsg = (CAlarmMsg*)((byte*)other + 44);
                CAlarmMsg* msg = (CAlarmMsg*)((byte*)value + 44);
                if (msg != otherMsg)
                    eec((ATL.bj*)msg, (ATL.bj*)otherMsg);
            }
            return value;
        }

        /// <summary>
        /// Compares the trigger (with cuc), then the CNotifyID at 40, then the CAlarmMsg at 44,
        /// returning false at the first difference.
        /// </summary>
        internal static unsafe bool cuv(CDOAlarm* value, CDOAlarm* other)
        {
            if (value == other)
                return true;

            if (!cuc((CTriggerQualifier*)((byte*)value + 4), (CTriggerQualifier*)((byte*)other + 4)))
                return false;

            CNotifyID* otherNotify = (CNotifyID*)((byte*)other + 40);
            CNotifyID* notify = (CNotifyID*)((byte*)value + 40);
            if (notify != otherNotify)
            {
                if (ebg((ATL.bj*)notify, eed((ATL.bk*)otherNotify)) != 0)
                    return false;
            }

            CAlarmMsg* otherMsg = (CAlarmMsg*)((byte*)other + 44);
            CAlarmMsg* msg = (CAlarmMsg*)((byte*)value + 44);
            if (msg != otherMsg)
            {
                if (ebg((ATL.bj*)msg, eed((ATL.bk*)otherMsg)) != 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Defined as the negation of cuv.
        /// </summary>
        internal static unsafe bool cuw(CDOAlarm* value, CDOAlarm* other)
        {
            return !cuv(value, other);
        }

        /// <summary>
        /// Inequality for CAlarmConfig, defined as the negation of cvb.
        /// </summary>
        internal static unsafe bool cvc(CAlarmConfig* value, CAlarmConfig* other)
        {
            return !cvb(value, other);
        }

        /// <summary>
        /// Runs cvm for SECTION_DOALARM1_CONFIG only when the int at offset 536 is nonzero. A zero
        /// there makes the check pass with true without calling cvm. cvo, cvp and cvq repeat this
        /// for the ints at 588, 640 and 692, each 52 bytes past the previous one.
        /// </summary>
        internal static unsafe bool cvn(CDOAlarmsRev5SysProc* value)
        {
            bool result;
            if (*(int*)((byte*)value + 536) != 0)
                result = cvm(value, ENUM_SECTION_TYPE.SECTION_DOALARM1_CONFIG);
            else
                result = true;
            return result;
        }

        /// <summary>
        /// Gate at offset 588 for the second alarm's config section; zero returns true.
        /// </summary>
        internal static unsafe bool cvo(CDOAlarmsRev5SysProc* value)
        {
            bool result;
            if (*(int*)((byte*)value + 588) != 0)
                result = cvm(value, ENUM_SECTION_TYPE.SECTION_DOALARM2_CONFIG);
            else
                result = true;
            return result;
        }

        /// <summary>
        /// Gate at offset 640 for the third alarm's config section; zero returns true.
        /// </summary>
        internal static unsafe bool cvp(CDOAlarmsRev5SysProc* value)
        {
            bool result;
            if (*(int*)((byte*)value + 640) != 0)
                result = cvm(value, ENUM_SECTION_TYPE.SECTION_DOALARM3_CONFIG);
            else
                result = true;
            return result;
        }

        /// <summary>
        /// Gate at offset 692 for the fourth alarm's config section; zero returns true.
        /// </summary>
        internal static unsafe bool cvq(CDOAlarmsRev5SysProc* value)
        {
            bool result;
            if (*(int*)((byte*)value + 692) != 0)
                result = cvm(value, ENUM_SECTION_TYPE.SECTION_DOALARM4_CONFIG);
            else
                result = true;
            return result;
        }

        /// <summary>
        /// Uses the same gate as cvn (the int at 536) but runs cvr with SECTION_DOALARM1_CONTROL,
        /// so the config and control checks for one alarm are skipped or run together. cvt, cvu and
        /// cvv pair with cvo, cvp and cvq in the same way.
        /// </summary>
        internal static unsafe bool cvs(CDOAlarmsRev5SysProc* value)
        {
            bool result;
            if (*(int*)((byte*)value + 536) != 0)
                result = cvr(value, ENUM_SECTION_TYPE.SECTION_DOALARM1_CONTROL);
            else
                result = true;
            return result;
        }

        /// <summary>
        /// Control check for the second alarm, gated by the int at 588.
        /// </summary>
        internal static unsafe bool cvt(CDOAlarmsRev5SysProc* value)
        {
            bool result;
            if (*(int*)((byte*)value + 588) != 0)
                result = cvr(value, ENUM_SECTION_TYPE.SECTION_DOALARM2_CONTROL);
            else
                result = true;
            return result;
        }

        /// <summary>
        /// Control check for the third alarm, gated by the int at 640.
        /// </summary>
        internal static unsafe bool cvu(CDOAlarmsRev5SysProc* value)
        {
            bool result;
            if (*(int*)((byte*)value + 640) != 0)
                result = cvr(value, ENUM_SECTION_TYPE.SECTION_DOALARM3_CONTROL);
            else
                result = true;
            return result;
        }

        /// <summary>
        /// Control check for the fourth alarm, gated by the int at 692.
        /// </summary>
        internal static unsafe bool cvv(CDOAlarmsRev5SysProc* value)
        {
            bool result;
            if (*(int*)((byte*)value + 692) != 0)
                result = cvr(value, ENUM_SECTION_TYPE.SECTION_DOALARM4_CONTROL);
            else
                result = true;
            return result;
        }

        /// <summary>
        /// Returns the int at offset 368 reinterpreted as uint. Values of 0 or above are unchanged,
        /// while a stored -1 comes back as 4294967295.
        /// </summary>
        internal static unsafe uint cwk(CDataStoreSysProc* value)
        {
            return (uint)(*(int*)((byte*)value + 368));
        }

        /// <summary>
        /// Same reinterpretation for the int at offset 372, the next 4 bytes after the one cwk
        /// reads.
        /// </summary>
        internal static unsafe uint cwm(CDataStoreSysProc* value)
        {
            return (uint)(*(int*)((byte*)value + 372));
        }
    }
}
