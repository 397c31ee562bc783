/*
 * Holds shared static data for the games: the list of games, each with an id, an instructions key
 * and a scene name, the Player enum, the team and button colours, and the hex-to-colour parsing
 * used to build those colours.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class CYF : MonoBehaviour
{
    public static int DEFAULT_CHALLANGES_COUNT = 37; //How many challanges are prepared in the app

    /// <summary>
    /// Pairs a game id with its instructions key and its scene name.
    /// </summary>
    public struct Game
    {
        public string id;
        public string instructionsKey;
        public string gameScene;

        public Game(string id, string instructionsKey, string gameScene)
        {
            this.id = id;
            this.instructionsKey = instructionsKey;
            this.gameScene = gameScene;
        }
    }
    public static Game[] games = new Game[] {
        new Game("RED_HANDS", "REDHANDS_INSTRUCTIONS", "RedHands"),
        new Game("HIGHER_LOWER", "HIGHER_LOWER_INSTRUCTIONS", "HigherLower"),
        new Game("CHECKERS", "CHECKERS_INSTRUCTIONS", "Checkers"),
        new Game("RACING", "RACING_INSTRUCTIONS", "Racing"),
        new Game("MEMORY", "MEMORY_INSTRUCTIONS", "Memory"),
        new Game("PONG","PONG_INSTRUCTIONS","Pong"),
        new Game("DOTS_AND_BOXES", "DAB_INSTRUCTIONS", "DotsAndBoxes"),
        new Game("COLOR_CONQUEROR","CC_INSTRUCTIONS", "ColorConqueror"),
        new Game("MATH_WARS", "MATHWARS_INSTRUCTIONS", "MathWars"),
        new Game("FOUR_IN_A_ROW", "FIAR_INSTRUCTIONS", "FourInARow"),
        new Game("TIC_TAC_TOE", "TTT_INSTRUCTIONS", "TicTacToe"),
        new Game("ULTIMATE_TTT", "ULTIMATE_TTT_INSTRUCTIONS", "UltimateTicTacToe"),
        new Game("PLATFORMS", "PLATFORMS_INSTRUCTIONS", "Platforms"),
    };

    public enum Player { BLUE, RED, NONE };

    /// <summary>
    /// These colours are built through HexToColor when the class's static fields are initialised.
    /// </summary>
    public static Color BlueColor = HexToColor("408aff");
    public static Color RedColor = HexToColor("d23d47");

    public static Color GreenButtonColor = HexToColor("8cc63e");
    public static Color RedButtonColor = HexToColor("e64545");
    public static Color GrayButtonColor = HexToColor("d3d3d3");

    /// <summary>
    /// Maps one hex digit, in either case, to 0..15; any other character yields 0 rather than an
    /// error.
    /// </summary>
    public static int HexDigitToInt(char digit)
    {
        switch (digit)
        {
            case '0': return 0;
            case '1': return 1;
            case '2': return 2;
            case '3': return 3;
            case '4': return 4;
            case '5': return 5;
            case '6': return 6;
            case '7': return 7;
            case '8': return 8;
            case '9': return 9;
            case 'a': return 10;
            case 'b': return 11;
            case 'c': return 12;
            case 'd': return 13;
            case 'e': return 14;
            case 'f': return 15;
            case 'A': return 10;
            case 'B': return 11;
            case 'C': return 12;
            case 'D': return 13;
            case 'E': return 14;
            case 'F': return 15;
        }
        return 0;
    }

    // Accepts hex "00ff22" or "0f2" or "000" or whatever.
    public static Color HexToColor(string hex)
    {
        Color color = new Color(0, 0, 0);
        if (hex.Length == 3)
        {
            // A short digit is doubled, e.g. 'f' → 15 × 0x11 = 255 → 1.0 and '8' → 136 → about
            // 0.53.
            color.r = (HexDigitToInt(hex[0]) * 0x11) / 255.0f;
            color.g = (HexDigitToInt(hex[1]) * 0x11) / 255.0f;
            color.b = (HexDigitToInt(hex[2]) * 0x11) / 255.0f;
        }
        else if (hex.Length == 6)
        {
            // High digit times 16 plus low digit, e.g. "a0" → 10 × 16 + 0 = 160 → about 0.63.
            color.r = (HexDigitToInt(hex[0]) * 0x10 + HexDigitToInt(hex[1]) * 0x1) / 255.0f;
            color.g = (HexDigitToInt(hex[2]) * 0x10 + HexDigitToInt(hex[3]) * 0x1) / 255.0f;
            color.b = (HexDigitToInt(hex[4]) * 0x10 + HexDigitToInt(hex[5]) * 0x1) / 255.0f;
        }
        return color;
    }
}
