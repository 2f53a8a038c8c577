/*
 * Holds an inclusive range of character codes and tests whether a char falls inside it.
 */
namespace BackupAgent.Logging.Encoding
{
    public class CharRange
    {
        private int rangeBegin;
        private int rangeEnd;

        public CharRange(int begin, int end)
        {
            rangeBegin = begin;
            rangeEnd = end;

            // Swapped bounds are reordered, so CharRange(9, 3) covers 3 through 9.
            if (begin > end)
            {
                rangeBegin = end;
                rangeEnd = begin;
            }
        }

        public bool IsSymbolInRange(char symbol)
        {
            return ((symbol >= rangeBegin) && (symbol <= rangeEnd));
        }
    }
}
