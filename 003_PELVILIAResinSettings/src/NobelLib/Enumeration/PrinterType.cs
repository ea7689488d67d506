namespace PELVILIA.NobelLib.Enumeration
{
    /// <summary>
    /// Printer models. The configuration, the resin collections and the power tables each name a
    /// printer in their own way; names of the same printer are aliases of one value. PT_NA (no
    /// printer) is 0, the default of an unset field.
    /// </summary>
    public enum PrinterType
    {
        PT_NA = 0,
        UNKNOW = PT_NA,
        NN = PT_NA,

        PT_N10 = 1,
        S10 = PT_N10,
        NOBEL10 = PT_N10,

        PT_N10A = 2,
        S10_A = PT_N10A,
        NOBEL10A = PT_N10A,

        PT_NSF = 3,
        E4 = PT_NSF,
        NOBEL10SF = PT_NSF,
        INVALID = PT_NSF,

        PT_NSF20 = 4,

        ND_SUPER_FINE = 5,
        PART_PRO30NSF_ENG_VER = ND_SUPER_FINE,

        PT_NCASTPRO100XP = 6,
        ND_CAST_PRO_100xP = PT_NCASTPRO100XP,
        CAST_PRO = PT_NCASTPRO100XP,

        PT_NDENTPRO100XP = 7,
        ND_DENT_PRO_100xP = PT_NDENTPRO100XP,
        NSF_ENG_EVT = PT_NDENTPRO100XP,

        PT_NPARTPRO100XP = 8,
        ND_PART_PRO_100xP = PT_NPARTPRO100XP,
        PART_PRO80 = PT_NPARTPRO100XP,

        ND_S10_A = 9,
        PART_PRO50 = 10
    }
}
