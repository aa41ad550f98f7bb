// Helpers of NodeTalk2500 that the decompiled half calls but did not carry.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

internal static unsafe partial class NodeTalk2500
{
   // Serial operation logging switch, read from the registry by InitSerialOpLogging.
   internal static bool serialOpLogEnabled;

   // Text of a Windows error code.
   internal static string ErrorText(uint error)
   {
      return new Win32Exception((int)error).Message;
   }

   // Frees a native block (null is allowed).
   internal static void delete(void* p)
   {
      Marshal.FreeHGlobal((IntPtr)p);
   }

   // Address text of a LonMsg; for a response (virtualNeId) it is the address the response came from.
   internal static string ExplicitAddrToString(bool virtualNeId, LonExplicitAddr addr)
   {
      byte* a = addr.bytes;
      string text = virtualNeId ? "from " : "to ";
      if ((a[0] & 0x80) != 0)
         return text + string.Format("group={0} size={1} domain={2}", a[4], a[0] & 0x7F, a[1] >> 7);
      switch (a[0])
      {
         case 1:
            return text + string.Format("subnet={0} node={1} domain={2}", a[4], a[1] & 0x7F, a[1] >> 7);
         case 2:
            return text + string.Format("subnet={0} neuron_id={1:X2}{2:X2}{3:X2}{4:X2}{5:X2}{6:X2} domain={7}",
               a[4], a[5], a[6], a[7], a[8], a[9], a[10], a[1] >> 7);
         case 3:
            return text + string.Format("broadcast subnet={0} domain={1}", a[4], a[1] >> 7);
         default:
            return text + string.Format("type={0}", a[0]);
      }
   }

   // Link address text: its bytes in hex.
   internal static string LinkToString(SysProLinkStruct link)
   {
      string text = "";
      for (int i = 0; i < 8; i++)
         text += string.Format("{0:X2}", link.bytes[i]);
      return text;
   }

   internal static uint RptTimerValue(TLonRptTimer* t)
   {
      return (uint)*t;
   }

   internal static uint TxTimerValue(TLonTxTimer* t)
   {
      return (uint)*t;
   }

   // Writes the 6 bytes of a Neuron ID given as hex text ("01:23:45:67:89:AB", "01-23-..." or
   // "0123456789AB"); text that does not hold 6 bytes leaves bin untouched.
   internal static void LonNeuronIdGetBinary(TLonNeuronId* id, byte* bin)
   {
      int* b = stackalloc int[6];
      sbyte* sep = stackalloc sbyte[3];
      sep[0] = (sbyte)':';
      sep[1] = (sbyte)'-';
      sep[2] = 0;
      if (GetHexBytes(id->text, b, 6, sep) != 6)
         return;
      for (int i = 0; i < 6; i++)
         bin[i] = (byte)b[i];
   }
}
