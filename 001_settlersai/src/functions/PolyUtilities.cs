/*
 * Renders text as a boolean pixel grid. Each digit and capital letter has a 5 by 5 bitmap, which
 * is scaled by the whole-number factor fontSize/5 and stacked along the first dimension of a grid
 * fontSize wide. getScaled2DArray upper-cases the input first; characters without a bitmap, such
 * as space and punctuation, become blank blocks. Character i occupies rows i*fontSize to
 * i*fontSize+fontSize-1.
 */
using System;
using settlers_ai.services;

namespace settlers_ai.functions
{
    public static class PolyUtilities
    {

        /// <summary>
        /// Upper-casing lets lower-case letters use the capital bitmaps; "ab" at fontSize 10 gives
        /// a 20 by 10 grid.
        /// </summary>
        public static bool[,] getScaled2DArray(string inputString, int fontSize)
        {
            String string2Build = inputString.ToUpper();
            bool[,] preparedMatrix = StringToBooleanArray(string2Build, fontSize);
            return preparedMatrix;
        }

        private static bool[,] StringToBooleanArray(string input, int fontSize)
        {
            // Logs the text and size on every call under the script service's class name.
            GameData.Instance.logger.Log(-1, ScriptService.className, " input: " + input + " font:" + fontSize);
            // Each character gets fontSize rows; an empty input gives a 0 by fontSize array.
            int rows = (input.Length * fontSize);
            int columns = fontSize;
            // A new bool array starts all false, so any cell that no glyph writes stays blank.
            bool[,] result = new bool[rows, columns];

            // Runs once per character in input order, including characters with no bitmap, so
            // their slots stay empty but still take space.
            for (int i = 0; i < input.Length; i++)
            {
                // Each glyph is copied up to fontSize square; sizes that are not a multiple
                // of 5 scale to a smaller square, and the cells beyond it stay blank.
                bool[,] charArray = GetCharacterArray(input[i], fontSize);
                for (int row = 0; row < Math.Min(fontSize, charArray.GetLength(0)); row++)
                {
                    for (int col = 0; col < Math.Min(fontSize, charArray.GetLength(1)); col++)
                    {
                        // Character i starts at row i*fontSize; at fontSize 10 the third character
                        // fills rows 20 to 29.
                        result[i * fontSize + row, col] = charArray[row, col];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns one character's bitmap scaled by fontSize/5. Integer division means fontSize 5
        /// to 9 keep the 5 by 5 size and 10 to 14 double it. A fontSize below 5 gives scale 0 and
        /// an empty 0 by 0 array, so that character stays blank.
        /// </summary>
        private static bool[,] GetCharacterArray(char c, int fontSize)
        {
            bool t = true;
            bool f = false;
            // Every branch below assigns a bitmap, so null never reaches scaleMatrix.
            bool[,] charMap = null;

            switch (c)
            {
                // Each literal is 5 by 5, and its first index maps to output rows, so row r of the
                // glyph lands in output row i*fontSize+r*scale after scaling.
                case '0':
                    charMap = new bool[,] { { f, t, t, t, f },
                                                { t, f, t, f, t },
                                                { t, f, f, t, t },
                                                { t, f, f, f, t },
                                                { f, t, t, t, f } };
                    break;
                case '1':
                    charMap = new bool[,] { { f, f, f, f, f },
                                                { f, t, f, f, t },
                                                { t, t, t, t, t },
                                                { f, f, f, f, t },
                                                { f, f, f, f, f } };
                    break;
                case '2':
                    charMap = new bool[,] { { f, f, f, t, t },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { t, t, f, f, f } };
                    break;
                case '3':
                    charMap = new bool[,] { { f, f, f, f, f },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { t, t, f, t, t } };
                    break;
                case '4':
                    charMap = new bool[,] { { t, t, t, f, f },
                                                { f, f, t, f, f },
                                                { f, f, t, f, f },
                                                { t, t, t, t, t },
                                                { f, f, t, f, f } };
                    break;
                case '5':
                    charMap = new bool[,] { { t, t, t, f, t },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { t, f, f, t, f } };
                    break;
                case '6':
                    charMap = new bool[,] { { f, t, t, t, f },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { f, f, f, t, f } };
                    break;
                case '7':
                    charMap = new bool[,] { { t, f, f, f, f },
                                                { t, f, f, f, t },
                                                { t, f, f, t, f },
                                                { t, f, t, f, f },
                                                { t, t, f, f, f } };
                    break;
                case '8':
                    charMap = new bool[,] { { f, t, f, t, f },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { f, t, f, t, f } };
                    break;
                case '9':
                    charMap = new bool[,] { { f, t, f, f, f },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { f, t, t, t, f } };
                    break;
                // Only upper-case letters have cases, which is why the input is upper-cased before
                // lookup.
                case 'A':
                    charMap = new bool[,] { { f, t, t, t, t },
                                                { t, f, t, f, f },
                                                { t, f, t, f, f },
                                                { t, f, t, f, f },
                                                { f, t, t, t, t } };
                    break;
                case 'B':
                    charMap = new bool[,] { { t, t, t, t, t },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { f, t, f, t, f },
                                                { f, f, f, f, f } };
                    break;
                case 'C':
                    charMap = new bool[,] { { f, t, t, t, f },
                                                { t, f, f, f, t },
                                                { t, f, f, f, t },
                                                { t, f, f, f, t },
                                                { f, f, f, f, f } };
                    break;
                case 'D':
                    charMap = new bool[,] { { t, t, t, t, t },
                                                { t, f, f, f, t },
                                                { t, f, f, f, t },
                                                { f, t, t, t, f },
                                                { f, f, f, f, f } };
                    break;
                case 'E':
                    charMap = new bool[,] { { t, t, t, t, t },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { f, f, f, f, f } };
                    break;
                case 'F':
                    charMap = new bool[,] { { t, t, t, t, t },
                                                { t, f, t, f, f },
                                                { t, f, t, f, f },
                                                { t, f, f, f, f },
                                                { t, f, f, f, f } };
                    break;
                case 'G':
                    charMap = new bool[,] { { f, t, t, t, f },
                                                { t, f, f, f, t },
                                                { t, f, t, f, t },
                                                { t, f, t, t, t },
                                                { f, f, f, f, f } };
                    break;
                case 'H':
                    charMap = new bool[,] { { t, t, t, t, t },
                                                { f, f, t, f, f },
                                                { f, f, t, f, f },
                                                { f, f, t, f, f },
                                                { t, t, t, t, t } };
                    break;
                case 'I':
                    charMap = new bool[,] { { f, f, f, f, f },
                                                { t, f, f, f, t },
                                                { t, t, t, t, t },
                                                { t, f, f, f, t },
                                                { f, f, f, f, f } };
                    break;
                case 'J':
                    charMap = new bool[,] { { f, f, f, t, f },
                                                { f, f, f, f, t },
                                                { t, t, t, t, f },
                                                { f, f, f, f, f },
                                                { f, f, f, f, f } };
                    break;
                case 'K':
                    charMap = new bool[,] { { t, t, t, t, t },
                                                { f, f, t, f, f },
                                                { f, t, f, t, f },
                                                { t, f, f, f, t },
                                                { f, f, f, f, f } };
                    break;
                case 'L':
                    charMap = new bool[,] { { t, t, t, t, t },
                                                { f, f, f, f, t },
                                                { f, f, f, f, t },
                                                { f, f, f, f, t },
                                                { f, f, f, f, t } };
                    break;
                case 'M':
                    charMap = new bool[,] { { t, t, t, t, t },
                                                { f, t, f, f, f },
                                                { f, f, t, f, f },
                                                { f, t, f, f, f },
                                                { t, t, t, t, t } };
                    break;
                case 'N':
                    charMap = new bool[,] { { t, t, t, t, t },
                                                { f, t, f, f, f },
                                                { f, f, t, f, f },
                                                { t, t, t, t, t },
                                                { f, f, f, f, f } };
                    break;
                case 'O':
                    charMap = new bool[,] { { f, t, t, t, f },
                                                { t, f, f, f, t },
                                                { t, f, f, f, t },
                                                { t, f, f, f, t },
                                                { f, t, t, t, f } };
                    break;
                case 'P':
                    charMap = new bool[,] { { t, t, t, t, t },
                                                { t, f, t, f, f },
                                                { t, f, t, f, f },
                                                { f, t, f, f, f },
                                                { f, f, f, f, f } };
                    break;
                case 'Q':
                    charMap = new bool[,] { { f, t, t, t, f },
                                                { t, f, f, f, t },
                                                { t, f, f, t, t },
                                                { t, f, f, t, f },
                                                { f, t, t, f, t } };
                    break;
                case 'R':
                    charMap = new bool[,] { { t, t, t, t, t },
                                                { t, f, t, f, f },
                                                { t, f, t, t, f },
                                                { f, t, f, f, t },
                                                { f, f, f, f, f } };
                    break;
                case 'S':
                    charMap = new bool[,] { { f, t, f, f, f },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { t, f, t, f, t },
                                                { f, f, f, t, f } };
                    break;
                case 'T':
                    charMap = new bool[,] { { f, f, f, f, f },
                                                { t, f, f, f, f },
                                                { t, t, t, t, t },
                                                { t, f, f, f, f },
                                                { f, f, f, f, f } };
                    break;
                case 'U':
                    charMap = new bool[,] { { t, t, t, t, t },
                                                { f, f, f, f, t },
                                                { f, f, f, f, t },
                                                { f, f, f, f, t },
                                                { t, t, t, t, t } };
                    break;
                case 'V':
                    charMap = new bool[,] { { t, t, t, f, f },
                                                { f, f, t, t, f },
                                                { f, f, f, f, t },
                                                { f, f, t, t, f },
                                                { t, t, t, f, f } };
                    break;
                case 'W':
                    charMap = new bool[,] { { t, t, t, t, t },
                                                { f, f, f, t, f },
                                                { f, f, t, f, f },
                                                { f, f, f, t, f },
                                                { t, t, t, t, t } };
                    break;
                case 'X':
                    charMap = new bool[,] { { t, f, f, f, t },
                                                { f, t, f, t, f },
                                                { f, f, t, f, f },
                                                { f, t, f, t, f },
                                                { t, f, f, f, t } };
                    break;
                case 'Y':
                    charMap = new bool[,] { { t, t, t, f, f },
                                                { f, f, t, f, f },
                                                { f, f, t, t, t },
                                                { f, f, t, f, f },
                                                { t, t, t, f, f } };
                    break;
                case 'Z':
                    charMap = new bool[,] { { t, f, f, f, t },
                                                { t, f, f, t, t },
                                                { t, f, t, f, t },
                                                { t, t, f, f, t },
                                                { t, f, f, f, t } };
                    break;
                default:
                    // Unknown characters get an all-false fontSize by fontSize array that is still
                    // scaled below; at fontSize 10 this makes a 20 by 20 blank, and the caller
                    // copies only its top-left 10 by 10.
                    charMap = new bool[fontSize, fontSize];
                    break;

            }

            // The literals are 5 wide, so fontSize/5 is the largest whole factor that keeps a
            // glyph within fontSize; at fontSize 12 the glyph becomes 10 by 10 and 2 rows and
            // columns stay blank.
            charMap = scaleMatrix(charMap, (fontSize/5));
            return charMap;
        }

        /// <summary>
        /// Enlarges by block copying: each source cell becomes a scale by scale block of the same
        /// value, with no blending between neighbours, so a 5 by 5 input at scale 2 becomes 10 by
        /// 10.
        /// </summary>
        private static bool[,] scaleMatrix(bool[,] matrix, int scale)
        {
            int width = matrix.GetLength(0);
            // Both dimensions are multiplied by the same factor, so a square input stays square.
            int height = matrix.GetLength(1);
            int resultWidth = width * scale;
            int resultHeight = height * scale;

            // At scale 0 this is a 0 by 0 array and the inner loops never write, so the result is
            // empty and no exception is thrown.
            bool[,] result = new bool[resultWidth, resultHeight];

            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    for (int x = 0; x < scale; x++)
                    {
                        for (int y = 0; y < scale; y++)
                        {
                            // Source cell (i, j) fills rows i*scale to i*scale+scale-1 and the
                            // matching columns; at scale 2, cell (1, 3) covers rows 2 to 3 and
                            // columns 6 to 7.
                            result[i*scale+x, j*scale+y] = matrix[i, j];

                        }
                    }
                }
            }

            return result;
        }
    }
}
