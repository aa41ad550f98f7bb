/*
 * Default command behavior: Init does nothing, ExecuteCmd yields no response, and ProcessResponse
 * reports false.
 */
namespace NetSvr
{
  unsafe partial struct COmegaCmd
  {
    public static void Init(COmegaCmd* b, ELNONO_AppMsg* pIAM)
    {
    }

    public static COmegaRsp* ExecuteCmd(COmegaCmd* b)
    {
      return null;
    }

    public static bool ProcessResponse(COmegaCmd* b, ELNONO_AppMsg* pIAM, COmegaRsp* pRsp)
    {
      return false;
    }
  }
}
