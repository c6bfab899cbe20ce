/*
 * Groups shared constants in nested static classes: ColorCode scales 0-255 channel values into
 * Unity's 0-1 color range, and Tag holds tag strings for comparing GameObject tags.
 */
using UnityEngine;

public class Constants : MonoBehaviour
{
    public static class ColorCode
    {
        /// <summary>
        /// These are mutable static fields, so any assignment changes the color for every later
        /// reader.
        /// </summary>
        public static Color TrapColor = new Color(219 / 255f, 77 / 255f, 70 / 255f);
        public static Color BasketColor = new Color(37 / 255f, 219 / 255f, 174 / 255f);
        public static Color NormalBlockColor = new Color(59 / 255f, 106 / 255f, 181 / 255f);
        public static Color InteractiveColor = new Color(244 / 255f, 188 / 255f, 81 / 255f);
    }

    public static class Tag
    {
        /// <summary>
        /// An object can carry one of these only if the project defines a tag with exactly the same
        /// spelling.
        /// </summary>
        public const string Player = "Player";
        public const string BasketTop = "BasketTop";
        public const string BasketBot = "BasketBot";
        public const string Trap = "Trap";
        public const string NormalBlock = "NormalBlock";
        public const string InteractiveBlock = "InteractiveBlock";
        public const string Border = "Border";
        public const string Lock = "Lock";
        public const string BasketEdge = "BasketEdge";
        public const string ReverseGravity = "ReverseGravity";
        public const string LuckySpin = "LuckySpin";
        public const string Star = "Star";
        public const string TopBorder = "TopBorder";
        public const string BottomBorder = "BottomBorder";
    }
}
