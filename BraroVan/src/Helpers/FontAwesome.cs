/*
 * Icon glyphs for the Font Awesome icon font, as one-character strings to put in a label's Text.
 * Each value is a code point in the Unicode Private Use Area, so it shows as the named icon only
 * when the label uses the Font Awesome font; in any other font it shows as an empty or missing
 * glyph. The class holds no state, and nothing needs to be called first.
 */
namespace BraroVan.Helpers
{
    /// <summary>
    /// Glyphs of the Font Awesome 4.7 icon font (the "FontAwesome" label style), by icon name:
    /// FAAngleDown is fa-angle-down, FAEnvelopeO is fa-envelope-o.
    /// </summary>
    public static class FontAwesome
    {
        /// <summary>
        /// These are C# constants, so their values are copied into each calling assembly when it is
        /// compiled. Changing a value here therefore reaches a caller only after that caller is
        /// rebuilt.
        /// </summary>
        public const string FAAngleDown = "\uf107";
        public const string FAAngleRight = "\uf105";
        public const string FABars = "\uf0c9";
        public const string FABook = "\uf02d";
        public const string FABriefcase = "\uf0b1";
        public const string FACheck = "\uf00c";
        public const string FACheckCircle = "\uf058";
        public const string FACheckSquareO = "\uf046";
        public const string FAChevronLeft = "\uf053";
        public const string FAChevronRight = "\uf054";
        public const string FAClockO = "\uf017";
        public const string FACogs = "\uf085";
        public const string FAComment = "\uf075";
        public const string FACreditCard = "\uf09d";
        public const string FADotCircleO = "\uf192";
        public const string FAEnvelope = "\uf0e0";
        public const string FAEnvelopeO = "\uf003";
        public const string FAExclamation = "\uf12a";
        public const string FAExclamationTriangle = "\uf071";
        public const string FAEye = "\uf06e";
        public const string FAEyeSlash = "\uf070";
        public const string FAFacebook = "\uf09a";
        public const string FAFire = "\uf06d";
        public const string FAHome = "\uf015";
        public const string FAInfoCircle = "\uf05a";
        public const string FALevelDown = "\uf149";
        public const string FALock = "\uf023";
        public const string FAMoney = "\uf0d6";
        public const string FAPencilSquareO = "\uf044";
        public const string FAPhone = "\uf095";
        public const string FAQuestion = "\uf128";
        public const string FAShoppingBag = "\uf290";
        public const string FAShoppingBasket = "\uf291";
        public const string FAShoppingCart = "\uf07a";
        public const string FATimes = "\uf00d";
        public const string FAUser = "\uf007";
        public const string FAUserCircle = "\uf2bd";
        public const string FAUsers = "\uf0c0";
    }
}
