/*
 * Maps a file name's ending to a suffix for the current stage, using tables of ids that
 * StringDecoder.DecodeString turns into strings. GetFileTypeSuffix uses the stage field to pick a
 * row of SuffixIdsByStage. It first swaps a known stage suffix in the caller's name for the
 * standard extension in the same column. It then uses the name's extension to choose that row's
 * suffix. The column index links the tables, so each row must match TargetExtensionIds in length
 * and order.
 */
using System.Windows.Forms;
using Codec;

namespace WLMConverter
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Column i here pairs with column i of every row in SuffixIdsByStage.
        /// </summary>
        private static readonly int[] TargetExtensionIds = { 27518, 23543, 27545, 27558, 27571, 6221, 27592, 27620, 27648 };

        /// <summary>
        /// When choosing the suffix, column 4 also accepts the extension decoded from
        /// AlternateExtensionId.
        /// </summary>
        private const int AlternateExtensionIndex = 4;

        private const int AlternateExtensionId = 27659;

        private static readonly int[][] SuffixIdsByStage =
        {
            new[] { 26518, 26553, 26574, 26597, 26616, 26660, 26647, 27609, 27631 },
            new[] { 26691, 26728, 26765, 26792, 27668, 12240, 26813, 27701, 27714 },
            new[] { 27725, 26869, 26892, 26915, 27762, 26949, 26932, 27799, 27816 },
            new[] { 26966, 27007, 27044, 27079, 27831, 27117, 27096, 27868, 27881 },
            new[] { 27136, 27159, 27172, 27185, 27892, 27198, 26932, 27907, 27926 },
            new[] { 27217, 27254, 27269, 27282, 27951, 27198, 26932, 27984, 28001 },
            new[] { 27293, 27308, 27339, 27370, 28016, 27381, 27096, 28043, 28060 },
            new[] { 27398, 27417, 27436, 27453, 28069, 27493, 27474, 28088, 28105 }
        };

        /// <summary>
        /// fileName is passed by ref because the first loop may rewrite it for the caller.
        /// </summary>
        private string GetFileTypeSuffix(ref string fileName)
        {
            string a = string.Empty;

            // An out-of-range stage returns an empty suffix and leaves fileName unchanged.
            if (stage < 0 || stage >= SuffixIdsByStage.Length)
            {
                return a;
            }

            int[] suffixIds = SuffixIdsByStage[stage];

            // A name ending in one of the stage's suffixes gets the matching standard extension in
            // place of that suffix.
            for (int i = 0; i < suffixIds.Length; i++)
            {
                if (fileName.EndsWith(StringDecoder.DecodeString(suffixIds[i])))
                {
                    // Only the ending is swapped, and only the first matching suffix applies.
                    fileName = fileName.Substring(0, fileName.Length - StringDecoder.DecodeString(suffixIds[i]).Length) + StringDecoder.DecodeString(TargetExtensionIds[i]);
                    break;
                }
            }

            // The standard extension then selects the suffix returned for the stage.
            for (int i = 0; i < TargetExtensionIds.Length; i++)
            {
                // Only the name is lowercased here, while the first loop compares case as it is.
                // For example, a name ending in column 2's extension returns column 2 of the
                // stage's row.
                bool b = fileName.ToLower().EndsWith(StringDecoder.DecodeString(TargetExtensionIds[i]))
                    || (i == AlternateExtensionIndex && fileName.ToLower().EndsWith(StringDecoder.DecodeString(AlternateExtensionId)));

                if (b)
                {
                    a = StringDecoder.DecodeString(suffixIds[i]);
                    break;
                }
            }

            // This is empty when no column matched.
            return a;
        }
    }
}
