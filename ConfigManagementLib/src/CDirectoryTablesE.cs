/*
 * Declares the enumerations that select weir, flume, Manning and insert types and their sized
 * variants. Numbering starts at 0 and follows declaration order, so the position of a member is
 * its value.
 */
namespace ConfigManagementLib
{
    public enum EnumInsertType { VNOTCH = 0, ROUND };
    public enum EnumInsertVNotchData { VND6IN = 0, VND8IN, VND10IN, VND12IN, VND15IN };
    public enum EnumInsertRoundData { RD6IN = 0, RD8IN, RD10IN, RD12IN, RD15IN };

    public enum EnumWeirVNotchData { VND22_5 = 0, VND30, VND45, VND60, VND90, VND120 };
    public enum EnumWeirThelmarData { TD6IN = 0, TD8IN, TD10IN, TD12IN, TD15IN };

    public enum EnumWeirType { VNOTCH = 0, RECT_W, RECT_WO, CIPPO, THELMAR };
    public enum EnumMannType { ROUND = 0, UCHAN, RECT, TRAP };


    /// <summary>
    /// Fifteen sizes numbered 0 to 14: PD4FT is 9 and PD12FT is 14.
    /// </summary>
    public enum EnumFlumeParshData 
    { 
        PD1IN = 0, 
        PD2IN, 
        PD3IN, 
        PD6IN, 
        PD9IN, 
        PD12IN, 
        PD18IN, 
        PD24IN, 
        PD36IN, 
        PD4FT, 
        PD5FT, 
        PD6FT, 
        PD8FT, 
        PD10FT , 
        PD12FT 
    };

    public enum EnumFlumeLlagcoData 
    { 
        LD4IN = 0, 
        LD6IN, 
        LD8IN, 
        LD10IN, 
        LD12IN, 
        LD15IN, 
        LD18IN, 
        LD21IN, 
        LD24IN, 
        LD30IN
    };

    /// <summary>
    /// PBD48IN follows PBD30IN directly, so its value is 11.
    /// </summary>
    public enum EnumFlumePalBowData 
    { 
        PBD4IN = 0, 
        PBD6IN, 
        PBD8IN, 
        PBD10IN, 
        PBD12IN, 
        PBD15IN, 
        PBD18IN, 
        PBD21IN, 
        PBD24IN, 
        PBD27IN, 
        PBD30IN, 
        PBD48IN
    };

    public enum EnumFlumeHData 
    { 
        HD0_5FT = 0, 
        HD0_75FT, 
        HD1FT, 
        HD1_5FT, 
        HD2FT, 
        HD2_5FT, 
        HD3FT, 
        HD4_5FT
    };

    public enum EnumFlumeTrapData 
    { 
        TDLG60V = 0,
        TD2IN45WSC, 
        TD12IN45SRC, 
        TDXLG60V
    };

    public enum EnumFlumeHSData 
    { 
        HSD0_4FT = 0, 
        HSD0_6FT, 
        HSD0_8FT, 
        HSD1FT
    };

    /// <summary>
    /// The only member is HLD4FT, with value 0.
    /// </summary>
    public enum EnumFlumeHLData 
    { 
        HLD4FT = 0
    };


    /// <summary>
    /// Seven types numbered 0 to 6, with HL as 6.
    /// </summary>
    public enum EnumFlumeType { PARSH = 0, PALBOW, H, LLAGCO, TRAP, HS, HL };
}
