/*
 * Lists the resin version codes that version classes return as Name and material classes list.
 */
namespace PELVILIA.ResinSettings.Enumeration
{
    public enum ResinVersion
    {
        A1,B1,C1,D1,D2,D3,E1,E2,F1,G1,G2,K1,P1,P3,UKResin
    }
}
