/*
 * Maps a symbol type to a new, empty symbol object. Normal points and cone points each get their
 * own class, and tree trunks and tree branches share one. Any other type yields null, so callers
 * must check the result.
 */
using PELVILIA.model.geom;
using PELVILIA.model.SupportBase;
using PELVILIA.model.SupportCylinder;
using PELVILIA.model.SupportCone;
using PELVILIA.model.SupportTree;

namespace SupportLib.model.SupportBase
{
    public class SupportSymbolFactory
    {
        public static SupportSymbol NewSymbol(SupportSymbol.SymbolType type)
        {
            if (type == SupportSymbol.SymbolType.NormalPoint)
            {
                return new SupportPoint();
            }
            else if (type == SupportSymbol.SymbolType.ConePoint)
            {
                return new SupportSymbolCone();
            }
            else if (type == SupportSymbol.SymbolType.TreeTrunk || type == SupportSymbol.SymbolType.TreeBranch)
            {
                return new SupportSymbolTree();
            }

            return null;
        }
    }
}
