/*
 * Enums and a cross-promotion record holding game id, promotion type, resource URLs, store URL and
 * rId, all internal to the assembly.
 */
namespace Percent {
    public enum Company {
        Percent, BELDAVO
    }
    public enum Mode {
        VERTICAL, HORIZONTAL
    }
    public enum PromotionType {
        IMAGE, SLIDE, VIDEO, PLAYABLE, BADGE
    }
    public struct CrossPromotionData {
        internal int gameId;
        internal PromotionType type;
        internal string[] resourceUrl;
        internal string storeUrl;
        internal int rId;
    }
}
