/*
 * Rewrites a folder name in place by running fixed sequences of substring replacements, with every
 * search and replacement string obtained at run time from Codec.StringDecoder.DecodeString. The
 * method first tests the text for either of two marker strings, ignoring case, and that test picks
 * which of two replacement tables may run. Each table then runs only if a further gate string is
 * also present. The caller passes the string by ref and sees the rewritten value, and any
 * exception leaves the string with whatever replacements had already been applied before the
 * failure.
 */
using System;
using System.Windows.Forms;
namespace WLMConverter
{
    public partial class MainWindow : Form
	{
		/// <summary>
		/// The argument is both input and output: each step assigns a new string back to text, so
		/// the caller's variable changes as the method proceeds rather than once at the end.
		/// Nothing is returned and no outcome is reported, so a caller cannot tell which table ran,
		/// if any; it can only compare the string before and after the call.
		/// </summary>
		private void CleanFolderName(ref string text)
		{
			// The whole body sits in one try with an empty catch. A null text throws at the first
			// IndexOf and stays null. An exception part way through a table stops the remaining
			// replacements, but every replacement already assigned to text stays in effect, so the
			// result can be partially rewritten.
			try
			{
				// notFound ends up true only when neither of the first two markers occurs anywhere
				// in the text. Both searches use OrdinalIgnoreCase, so they compare characters
				// ordinally without regard to case, unlike the gate checks further down, which use
				// the culture-sensitive, case-sensitive IndexOf(string, int) overload.
				bool notFound;
				if (text.IndexOf(Codec.StringDecoder.DecodeString(23595), 0, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					// At least one marker is present, so the second marker search is never made;
					// this short-circuits the else branch below.
					notFound = false;
				}
				else
				{
					// IndexOf returns -1 when the string is absent, so a negative result means the
					// second marker is missing as well.
					notFound = (text.IndexOf(Codec.StringDecoder.DecodeString(23616), 0, StringComparison.OrdinalIgnoreCase) < 0);
				}
				// flag is reused for two meanings: here it starts as notFound, so a false value
				// selects the first table; inside whichever branch runs it is then overwritten
				// with the result of that branch's gate search.
				bool flag = notFound;
				// Example: a text containing the first marker but not the gate string checked next
				// enters this branch, finds the gate missing, and returns unchanged. It never
				// falls through to the second table, which is reached only by texts containing
				// neither of the first two markers.
				if (!flag)
				{
					// The gate must be present for any of the hundred replacements in this table
					// to run; if it is absent the method does nothing more.
					flag = (text.IndexOf(Codec.StringDecoder.DecodeString(23627), 0) < 0);
					if (!flag)
					{
						// String.Replace substitutes every non-overlapping occurrence, scanning
						// left to right, and each step here sees the output of all earlier steps.
						// Reordering these lines can therefore change the result: if one step
						// produces text that a later search string matches, that later step
						// rewrites it too, whereas moving the later step ahead would leave it
						// untouched.
						text = text.Replace(Codec.StringDecoder.DecodeString(23630), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(23643), Codec.StringDecoder.DecodeString(23656));
						text = text.Replace(Codec.StringDecoder.DecodeString(23659), Codec.StringDecoder.DecodeString(23672));
						text = text.Replace(Codec.StringDecoder.DecodeString(23675), Codec.StringDecoder.DecodeString(23688));
						text = text.Replace(Codec.StringDecoder.DecodeString(23691), Codec.StringDecoder.DecodeString(23704));
						text = text.Replace(Codec.StringDecoder.DecodeString(23707), Codec.StringDecoder.DecodeString(23720));
						text = text.Replace(Codec.StringDecoder.DecodeString(23723), Codec.StringDecoder.DecodeString(23736));
						text = text.Replace(Codec.StringDecoder.DecodeString(23739), Codec.StringDecoder.DecodeString(23752));
						text = text.Replace(Codec.StringDecoder.DecodeString(23755), Codec.StringDecoder.DecodeString(23768));
						text = text.Replace(Codec.StringDecoder.DecodeString(23771), Codec.StringDecoder.DecodeString(23784));
						text = text.Replace(Codec.StringDecoder.DecodeString(23787), Codec.StringDecoder.DecodeString(23800));
						text = text.Replace(Codec.StringDecoder.DecodeString(23803), Codec.StringDecoder.DecodeString(23816));
						text = text.Replace(Codec.StringDecoder.DecodeString(23819), Codec.StringDecoder.DecodeString(23832));
						// Steps that pass an empty replacement delete every occurrence of their
						// search string. This table deletes at several points mixed among the
						// substitutions, so each deletion applies to text already altered by the
						// steps before it.
						text = text.Replace(Codec.StringDecoder.DecodeString(23835), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(23848), Codec.StringDecoder.DecodeString(23861));
						text = text.Replace(Codec.StringDecoder.DecodeString(23864), Codec.StringDecoder.DecodeString(23877));
						text = text.Replace(Codec.StringDecoder.DecodeString(23880), Codec.StringDecoder.DecodeString(23893));
						text = text.Replace(Codec.StringDecoder.DecodeString(23896), Codec.StringDecoder.DecodeString(23909));
						text = text.Replace(Codec.StringDecoder.DecodeString(23912), Codec.StringDecoder.DecodeString(23925));
						text = text.Replace(Codec.StringDecoder.DecodeString(23928), Codec.StringDecoder.DecodeString(23941));
						text = text.Replace(Codec.StringDecoder.DecodeString(23944), Codec.StringDecoder.DecodeString(23957));
						text = text.Replace(Codec.StringDecoder.DecodeString(23960), Codec.StringDecoder.DecodeString(23973));
						text = text.Replace(Codec.StringDecoder.DecodeString(23976), Codec.StringDecoder.DecodeString(23989));
						text = text.Replace(Codec.StringDecoder.DecodeString(23992), Codec.StringDecoder.DecodeString(24005));
						text = text.Replace(Codec.StringDecoder.DecodeString(24008), Codec.StringDecoder.DecodeString(24021));
						text = text.Replace(Codec.StringDecoder.DecodeString(24024), Codec.StringDecoder.DecodeString(24037));
						text = text.Replace(Codec.StringDecoder.DecodeString(24040), Codec.StringDecoder.DecodeString(24053));
						text = text.Replace(Codec.StringDecoder.DecodeString(24056), Codec.StringDecoder.DecodeString(24069));
						text = text.Replace(Codec.StringDecoder.DecodeString(24072), Codec.StringDecoder.DecodeString(24085));
						text = text.Replace(Codec.StringDecoder.DecodeString(24088), Codec.StringDecoder.DecodeString(24101));
						text = text.Replace(Codec.StringDecoder.DecodeString(24104), Codec.StringDecoder.DecodeString(24117));
						text = text.Replace(Codec.StringDecoder.DecodeString(24120), Codec.StringDecoder.DecodeString(24133));
						text = text.Replace(Codec.StringDecoder.DecodeString(24136), Codec.StringDecoder.DecodeString(24149));
						text = text.Replace(Codec.StringDecoder.DecodeString(24152), Codec.StringDecoder.DecodeString(24165));
						text = text.Replace(Codec.StringDecoder.DecodeString(24168), Codec.StringDecoder.DecodeString(24181));
						text = text.Replace(Codec.StringDecoder.DecodeString(24184), Codec.StringDecoder.DecodeString(24197));
						text = text.Replace(Codec.StringDecoder.DecodeString(24200), Codec.StringDecoder.DecodeString(24213));
						text = text.Replace(Codec.StringDecoder.DecodeString(24216), Codec.StringDecoder.DecodeString(24229));
						text = text.Replace(Codec.StringDecoder.DecodeString(24232), Codec.StringDecoder.DecodeString(24245));
						text = text.Replace(Codec.StringDecoder.DecodeString(24248), Codec.StringDecoder.DecodeString(24261));
						text = text.Replace(Codec.StringDecoder.DecodeString(24264), Codec.StringDecoder.DecodeString(24277));
						text = text.Replace(Codec.StringDecoder.DecodeString(24280), Codec.StringDecoder.DecodeString(24293));
						text = text.Replace(Codec.StringDecoder.DecodeString(24296), Codec.StringDecoder.DecodeString(24309));
						text = text.Replace(Codec.StringDecoder.DecodeString(24312), Codec.StringDecoder.DecodeString(24325));
						text = text.Replace(Codec.StringDecoder.DecodeString(24328), Codec.StringDecoder.DecodeString(24341));
						text = text.Replace(Codec.StringDecoder.DecodeString(24344), Codec.StringDecoder.DecodeString(24357));
						text = text.Replace(Codec.StringDecoder.DecodeString(24360), Codec.StringDecoder.DecodeString(24373));
						text = text.Replace(Codec.StringDecoder.DecodeString(24376), Codec.StringDecoder.DecodeString(24389));
						text = text.Replace(Codec.StringDecoder.DecodeString(24392), Codec.StringDecoder.DecodeString(24405));
						// Several replacement values in this table are produced by the same
						// decoder arguments that the second table also uses as replacements, so
						// the two tables map different search strings to a shared output. Changing
						// what one of those arguments decodes to changes the output of both
						// tables.
						text = text.Replace(Codec.StringDecoder.DecodeString(24408), Codec.StringDecoder.DecodeString(24421));
						text = text.Replace(Codec.StringDecoder.DecodeString(24424), Codec.StringDecoder.DecodeString(24437));
						text = text.Replace(Codec.StringDecoder.DecodeString(24440), Codec.StringDecoder.DecodeString(24453));
						text = text.Replace(Codec.StringDecoder.DecodeString(24456), Codec.StringDecoder.DecodeString(24469));
						text = text.Replace(Codec.StringDecoder.DecodeString(24472), Codec.StringDecoder.DecodeString(24485));
						text = text.Replace(Codec.StringDecoder.DecodeString(24488), Codec.StringDecoder.DecodeString(24501));
						text = text.Replace(Codec.StringDecoder.DecodeString(24504), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(24517), Codec.StringDecoder.DecodeString(24530));
						text = text.Replace(Codec.StringDecoder.DecodeString(24533), Codec.StringDecoder.DecodeString(24546));
						text = text.Replace(Codec.StringDecoder.DecodeString(24549), Codec.StringDecoder.DecodeString(24562));
						text = text.Replace(Codec.StringDecoder.DecodeString(24565), Codec.StringDecoder.DecodeString(24578));
						text = text.Replace(Codec.StringDecoder.DecodeString(24581), Codec.StringDecoder.DecodeString(24594));
						text = text.Replace(Codec.StringDecoder.DecodeString(24597), Codec.StringDecoder.DecodeString(24610));
						text = text.Replace(Codec.StringDecoder.DecodeString(24613), Codec.StringDecoder.DecodeString(24626));
						text = text.Replace(Codec.StringDecoder.DecodeString(24629), Codec.StringDecoder.DecodeString(24642));
						text = text.Replace(Codec.StringDecoder.DecodeString(24645), Codec.StringDecoder.DecodeString(24658));
						text = text.Replace(Codec.StringDecoder.DecodeString(24661), Codec.StringDecoder.DecodeString(24674));
						text = text.Replace(Codec.StringDecoder.DecodeString(24677), Codec.StringDecoder.DecodeString(24690));
						text = text.Replace(Codec.StringDecoder.DecodeString(24693), Codec.StringDecoder.DecodeString(24706));
						text = text.Replace(Codec.StringDecoder.DecodeString(24709), Codec.StringDecoder.DecodeString(24722));
						text = text.Replace(Codec.StringDecoder.DecodeString(24725), Codec.StringDecoder.DecodeString(24738));
						text = text.Replace(Codec.StringDecoder.DecodeString(24741), Codec.StringDecoder.DecodeString(24754));
						text = text.Replace(Codec.StringDecoder.DecodeString(24757), Codec.StringDecoder.DecodeString(24770));
						text = text.Replace(Codec.StringDecoder.DecodeString(24773), Codec.StringDecoder.DecodeString(24786));
						text = text.Replace(Codec.StringDecoder.DecodeString(24789), Codec.StringDecoder.DecodeString(24802));
						text = text.Replace(Codec.StringDecoder.DecodeString(24805), Codec.StringDecoder.DecodeString(24818));
						text = text.Replace(Codec.StringDecoder.DecodeString(24821), Codec.StringDecoder.DecodeString(24834));
						text = text.Replace(Codec.StringDecoder.DecodeString(24837), Codec.StringDecoder.DecodeString(24850));
						text = text.Replace(Codec.StringDecoder.DecodeString(24853), Codec.StringDecoder.DecodeString(24866));
						text = text.Replace(Codec.StringDecoder.DecodeString(24869), Codec.StringDecoder.DecodeString(24882));
						text = text.Replace(Codec.StringDecoder.DecodeString(24885), Codec.StringDecoder.DecodeString(24898));
						text = text.Replace(Codec.StringDecoder.DecodeString(24901), Codec.StringDecoder.DecodeString(24914));
						text = text.Replace(Codec.StringDecoder.DecodeString(24917), Codec.StringDecoder.DecodeString(24930));
						text = text.Replace(Codec.StringDecoder.DecodeString(24933), Codec.StringDecoder.DecodeString(24946));
						text = text.Replace(Codec.StringDecoder.DecodeString(24949), Codec.StringDecoder.DecodeString(24962));
						text = text.Replace(Codec.StringDecoder.DecodeString(24965), Codec.StringDecoder.DecodeString(24978));
						text = text.Replace(Codec.StringDecoder.DecodeString(24981), Codec.StringDecoder.DecodeString(24994));
						text = text.Replace(Codec.StringDecoder.DecodeString(24997), Codec.StringDecoder.DecodeString(25010));
						text = text.Replace(Codec.StringDecoder.DecodeString(25013), Codec.StringDecoder.DecodeString(25026));
						text = text.Replace(Codec.StringDecoder.DecodeString(25029), Codec.StringDecoder.DecodeString(25042));
						text = text.Replace(Codec.StringDecoder.DecodeString(25045), Codec.StringDecoder.DecodeString(25058));
						text = text.Replace(Codec.StringDecoder.DecodeString(25061), Codec.StringDecoder.DecodeString(25074));
						text = text.Replace(Codec.StringDecoder.DecodeString(25077), Codec.StringDecoder.DecodeString(25090));
						text = text.Replace(Codec.StringDecoder.DecodeString(25093), Codec.StringDecoder.DecodeString(25106));
						text = text.Replace(Codec.StringDecoder.DecodeString(25109), Codec.StringDecoder.DecodeString(25122));
						text = text.Replace(Codec.StringDecoder.DecodeString(25125), Codec.StringDecoder.DecodeString(25138));
						text = text.Replace(Codec.StringDecoder.DecodeString(25141), Codec.StringDecoder.DecodeString(25154));
						text = text.Replace(Codec.StringDecoder.DecodeString(25157), Codec.StringDecoder.DecodeString(25176));
						text = text.Replace(Codec.StringDecoder.DecodeString(25179), "");
						// The string deleted by this step comes from the same decoder argument
						// that the second table writes as a replacement in two of its steps, so
						// the first table strips that value while the second table inserts it.
						text = text.Replace(Codec.StringDecoder.DecodeString(25198), "");
						// This is the last step of the first table. Its search string comes from
						// the same decoder argument that OnOutputPathChanged places between
						// basePath and the date, and because it runs after every other step,
						// occurrences introduced by earlier steps are rewritten as well.
						text = text.Replace(Codec.StringDecoder.DecodeString(5671), Codec.StringDecoder.DecodeString(23592));
					}
				}
				else
				{
					// Reached only when neither of the first two markers was found. The second
					// table, 112 steps long, runs only if its own gate string is present, again
					// checked with the culture-sensitive, case-sensitive overload.
					flag = (text.IndexOf(Codec.StringDecoder.DecodeString(25201), 0) < 0);
					if (!flag)
					{
						// Many steps in this table replace with the same decoder arguments the
						// first table produces, so for different search strings both paths
						// converge on the same output values.
						text = text.Replace(Codec.StringDecoder.DecodeString(25204), Codec.StringDecoder.DecodeString(25198));
						text = text.Replace(Codec.StringDecoder.DecodeString(25215), Codec.StringDecoder.DecodeString(24421));
						text = text.Replace(Codec.StringDecoder.DecodeString(25226), Codec.StringDecoder.DecodeString(24437));
						text = text.Replace(Codec.StringDecoder.DecodeString(25237), Codec.StringDecoder.DecodeString(24453));
						text = text.Replace(Codec.StringDecoder.DecodeString(25248), Codec.StringDecoder.DecodeString(24469));
						text = text.Replace(Codec.StringDecoder.DecodeString(25259), Codec.StringDecoder.DecodeString(24485));
						text = text.Replace(Codec.StringDecoder.DecodeString(25270), Codec.StringDecoder.DecodeString(24501));
						text = text.Replace(Codec.StringDecoder.DecodeString(25281), Codec.StringDecoder.DecodeString(24530));
						text = text.Replace(Codec.StringDecoder.DecodeString(25292), Codec.StringDecoder.DecodeString(24546));
						text = text.Replace(Codec.StringDecoder.DecodeString(25303), Codec.StringDecoder.DecodeString(24562));
						text = text.Replace(Codec.StringDecoder.DecodeString(25314), Codec.StringDecoder.DecodeString(24578));
						text = text.Replace(Codec.StringDecoder.DecodeString(25325), Codec.StringDecoder.DecodeString(24594));
						// As in the first table, an empty replacement deletes every occurrence,
						// and the deletion acts on text already altered by the steps above it.
						text = text.Replace(Codec.StringDecoder.DecodeString(25336), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25347), Codec.StringDecoder.DecodeString(24658));
						text = text.Replace(Codec.StringDecoder.DecodeString(25358), Codec.StringDecoder.DecodeString(24674));
						text = text.Replace(Codec.StringDecoder.DecodeString(25369), Codec.StringDecoder.DecodeString(24690));
						text = text.Replace(Codec.StringDecoder.DecodeString(25380), Codec.StringDecoder.DecodeString(24706));
						text = text.Replace(Codec.StringDecoder.DecodeString(25391), Codec.StringDecoder.DecodeString(24722));
						text = text.Replace(Codec.StringDecoder.DecodeString(25402), Codec.StringDecoder.DecodeString(24738));
						text = text.Replace(Codec.StringDecoder.DecodeString(25413), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25424), Codec.StringDecoder.DecodeString(24770));
						text = text.Replace(Codec.StringDecoder.DecodeString(25435), Codec.StringDecoder.DecodeString(24786));
						text = text.Replace(Codec.StringDecoder.DecodeString(25446), Codec.StringDecoder.DecodeString(24293));
						text = text.Replace(Codec.StringDecoder.DecodeString(25457), Codec.StringDecoder.DecodeString(24802));
						text = text.Replace(Codec.StringDecoder.DecodeString(25468), Codec.StringDecoder.DecodeString(24818));
						text = text.Replace(Codec.StringDecoder.DecodeString(25479), Codec.StringDecoder.DecodeString(24834));
						text = text.Replace(Codec.StringDecoder.DecodeString(25490), Codec.StringDecoder.DecodeString(24850));
						text = text.Replace(Codec.StringDecoder.DecodeString(25501), Codec.StringDecoder.DecodeString(24866));
						text = text.Replace(Codec.StringDecoder.DecodeString(25512), Codec.StringDecoder.DecodeString(24882));
						text = text.Replace(Codec.StringDecoder.DecodeString(25523), Codec.StringDecoder.DecodeString(24898));
						text = text.Replace(Codec.StringDecoder.DecodeString(25534), Codec.StringDecoder.DecodeString(25198));
						text = text.Replace(Codec.StringDecoder.DecodeString(25545), Codec.StringDecoder.DecodeString(24930));
						text = text.Replace(Codec.StringDecoder.DecodeString(25556), Codec.StringDecoder.DecodeString(24946));
						text = text.Replace(Codec.StringDecoder.DecodeString(25567), Codec.StringDecoder.DecodeString(24962));
						text = text.Replace(Codec.StringDecoder.DecodeString(25578), Codec.StringDecoder.DecodeString(24978));
						text = text.Replace(Codec.StringDecoder.DecodeString(25589), Codec.StringDecoder.DecodeString(24994));
						text = text.Replace(Codec.StringDecoder.DecodeString(25600), Codec.StringDecoder.DecodeString(25010));
						text = text.Replace(Codec.StringDecoder.DecodeString(25611), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25622), Codec.StringDecoder.DecodeString(25042));
						text = text.Replace(Codec.StringDecoder.DecodeString(25633), Codec.StringDecoder.DecodeString(25058));
						text = text.Replace(Codec.StringDecoder.DecodeString(25644), Codec.StringDecoder.DecodeString(25074));
						text = text.Replace(Codec.StringDecoder.DecodeString(25655), Codec.StringDecoder.DecodeString(25090));
						text = text.Replace(Codec.StringDecoder.DecodeString(25666), Codec.StringDecoder.DecodeString(25106));
						text = text.Replace(Codec.StringDecoder.DecodeString(25677), Codec.StringDecoder.DecodeString(25154));
						// A run of consecutive deletions: since each removes every occurrence and
						// none inserts text, their relative order only matters where removing one
						// string joins its neighbours into a match for another search string in
						// the run.
						text = text.Replace(Codec.StringDecoder.DecodeString(25688), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25699), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25710), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25721), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25732), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25743), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25754), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25765), Codec.StringDecoder.DecodeString(23800));
						text = text.Replace(Codec.StringDecoder.DecodeString(25776), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25787), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25798), Codec.StringDecoder.DecodeString(13216));
						text = text.Replace(Codec.StringDecoder.DecodeString(25809), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25820), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25831), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25842), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25853), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25864), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25875), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25886), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25897), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25908), Codec.StringDecoder.DecodeString(24053));
						text = text.Replace(Codec.StringDecoder.DecodeString(25919), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25930), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25941), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(25952), Codec.StringDecoder.DecodeString(25963));
						text = text.Replace(Codec.StringDecoder.DecodeString(25966), Codec.StringDecoder.DecodeString(3097));
						text = text.Replace(Codec.StringDecoder.DecodeString(25977), Codec.StringDecoder.DecodeString(25988));
						text = text.Replace(Codec.StringDecoder.DecodeString(25991), Codec.StringDecoder.DecodeString(26002));
						// The replacement here comes from the decoder argument that the first
						// table's final step searches for. That final step never runs on this
						// path, so any such output produced here stays in the result.
						text = text.Replace(Codec.StringDecoder.DecodeString(26005), Codec.StringDecoder.DecodeString(5671));
						text = text.Replace(Codec.StringDecoder.DecodeString(26016), Codec.StringDecoder.DecodeString(26027));
						text = text.Replace(Codec.StringDecoder.DecodeString(26032), Codec.StringDecoder.DecodeString(26043));
						text = text.Replace(Codec.StringDecoder.DecodeString(26046), Codec.StringDecoder.DecodeString(26057));
						text = text.Replace(Codec.StringDecoder.DecodeString(26060), Codec.StringDecoder.DecodeString(26071));
						text = text.Replace(Codec.StringDecoder.DecodeString(26074), Codec.StringDecoder.DecodeString(26085));
						text = text.Replace(Codec.StringDecoder.DecodeString(26088), Codec.StringDecoder.DecodeString(26099));
						// The replacement comes from the same decoder argument as this table's
						// gate string, so the result can still contain the gate value. The gate is
						// tested only once, before the table starts, so this does not make the
						// table repeat.
						text = text.Replace(Codec.StringDecoder.DecodeString(26102), Codec.StringDecoder.DecodeString(25201));
						text = text.Replace(Codec.StringDecoder.DecodeString(26113), Codec.StringDecoder.DecodeString(26124));
						text = text.Replace(Codec.StringDecoder.DecodeString(26127), Codec.StringDecoder.DecodeString(26138));
						text = text.Replace(Codec.StringDecoder.DecodeString(26141), Codec.StringDecoder.DecodeString(26152));
						// This writes the first table's gate value. Which table runs depends first
						// on the two opening markers, so on a later call this value alone does not
						// route the text into the first table.
						text = text.Replace(Codec.StringDecoder.DecodeString(26155), Codec.StringDecoder.DecodeString(23627));
						text = text.Replace(Codec.StringDecoder.DecodeString(26166), Codec.StringDecoder.DecodeString(26177));
						text = text.Replace(Codec.StringDecoder.DecodeString(26180), Codec.StringDecoder.DecodeString(26191));
						text = text.Replace(Codec.StringDecoder.DecodeString(26194), Codec.StringDecoder.DecodeString(26205));
						text = text.Replace(Codec.StringDecoder.DecodeString(26208), Codec.StringDecoder.DecodeString(26219));
						text = text.Replace(Codec.StringDecoder.DecodeString(26222), "");
						text = text.Replace(Codec.StringDecoder.DecodeString(26233), Codec.StringDecoder.DecodeString(26244));
						text = text.Replace(Codec.StringDecoder.DecodeString(26247), Codec.StringDecoder.DecodeString(26258));
						text = text.Replace(Codec.StringDecoder.DecodeString(26261), Codec.StringDecoder.DecodeString(24165));
						text = text.Replace(Codec.StringDecoder.DecodeString(26272), Codec.StringDecoder.DecodeString(26283));
						text = text.Replace(Codec.StringDecoder.DecodeString(26286), Codec.StringDecoder.DecodeString(26297));
						text = text.Replace(Codec.StringDecoder.DecodeString(26300), Codec.StringDecoder.DecodeString(26311));
						text = text.Replace(Codec.StringDecoder.DecodeString(26314), Codec.StringDecoder.DecodeString(26325));
						text = text.Replace(Codec.StringDecoder.DecodeString(26328), Codec.StringDecoder.DecodeString(26339));
						text = text.Replace(Codec.StringDecoder.DecodeString(26342), Codec.StringDecoder.DecodeString(24357));
						// This step passes the same pair of decoder arguments as an earlier step
						// in this table; running it again affects only occurrences created by the
						// steps in between.
						text = text.Replace(Codec.StringDecoder.DecodeString(25501), Codec.StringDecoder.DecodeString(24866));
						text = text.Replace(Codec.StringDecoder.DecodeString(26353), Codec.StringDecoder.DecodeString(26364));
						text = text.Replace(Codec.StringDecoder.DecodeString(26367), Codec.StringDecoder.DecodeString(26378));
						text = text.Replace(Codec.StringDecoder.DecodeString(26381), Codec.StringDecoder.DecodeString(26392));
						text = text.Replace(Codec.StringDecoder.DecodeString(26395), Codec.StringDecoder.DecodeString(26406));
						text = text.Replace(Codec.StringDecoder.DecodeString(26409), Codec.StringDecoder.DecodeString(26420));
						text = text.Replace(Codec.StringDecoder.DecodeString(26423), Codec.StringDecoder.DecodeString(26434));
						text = text.Replace(Codec.StringDecoder.DecodeString(26437), Codec.StringDecoder.DecodeString(26448));
						text = text.Replace(Codec.StringDecoder.DecodeString(26451), Codec.StringDecoder.DecodeString(26462));
						text = text.Replace(Codec.StringDecoder.DecodeString(26465), Codec.StringDecoder.DecodeString(26476));
						text = text.Replace(Codec.StringDecoder.DecodeString(26479), Codec.StringDecoder.DecodeString(26490));
						text = text.Replace(Codec.StringDecoder.DecodeString(26493), Codec.StringDecoder.DecodeString(24610));
						text = text.Replace(Codec.StringDecoder.DecodeString(26504), Codec.StringDecoder.DecodeString(26515));
						// The final step also repeats an earlier pair, so it picks up occurrences
						// introduced by the intervening steps. It is the last write to text on
						// this path.
						text = text.Replace(Codec.StringDecoder.DecodeString(26233), Codec.StringDecoder.DecodeString(26244));
					}
				}
			}
			catch
			{
			}
		}
	}
}
