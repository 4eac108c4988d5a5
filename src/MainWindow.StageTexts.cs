/*
 * Picks the wording for each step of a staged window. LoadStageTexts reads the form's stage field
 * and fills up to seven caller-owned strings with texts fetched from Codec.StringDecoder by
 * integer key. Because the strings are passed by ref, the caller must assign them before the call.
 * Any string the matching branch skips keeps the caller's value, so those starting values act as
 * defaults. Stages 0 through 7 each have a branch, and any other value leaves every string
 * untouched.
 */
using System.Windows.Forms;

namespace WLMConverter
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Works as a chain of equality tests on stage, each nested in the previous else, so at
        /// most one branch runs. For example, stage 3 fails the tests for 0, 1 and 2 and then
        /// assigns the six strings in the stage-3 branch.
        /// </summary>
        private void LoadStageTexts(ref string titleText, ref string subtitleText, ref string sourceText, ref string targetText, ref string extraText, ref string actionText, ref string hintText)
        {
            // flag holds the negated test, so the if body below runs exactly when stage equals 0.
            // The same pattern repeats for every later stage.
            bool flag = !(this.stage == 0);
            if (!flag)
            {
                titleText = Codec.StringDecoder.DecodeString(26518);
                subtitleText = Codec.StringDecoder.DecodeString(26553);
                sourceText = Codec.StringDecoder.DecodeString(26574);
                targetText = Codec.StringDecoder.DecodeString(26597);
                // Only stage 0 assigns extraText, so for stages 1 to 7 it stays as the caller
                // passed it.
                extraText = Codec.StringDecoder.DecodeString(26616);
                actionText = Codec.StringDecoder.DecodeString(26647);
                hintText = Codec.StringDecoder.DecodeString(26660);
            }
            else
            {
                // Reached only when stage is not 0. From here on each branch assigns six strings:
                // title, subtitle, source, target, action and hint.
                flag = !(this.stage == 1);
                if (!flag)
                {
                    titleText = Codec.StringDecoder.DecodeString(26691);
                    subtitleText = Codec.StringDecoder.DecodeString(26728);
                    sourceText = Codec.StringDecoder.DecodeString(26765);
                    targetText = Codec.StringDecoder.DecodeString(26792);
                    actionText = Codec.StringDecoder.DecodeString(26813);
                    hintText = Codec.StringDecoder.DecodeString(12240);
                }
                else
                {
                    flag = !(this.stage == 2);
                    if (!flag)
                    {
                        titleText = Codec.StringDecoder.DecodeString(26834);
                        subtitleText = Codec.StringDecoder.DecodeString(26869);
                        sourceText = Codec.StringDecoder.DecodeString(26892);
                        targetText = Codec.StringDecoder.DecodeString(26915);
                        // Action key 26932 is shared by stages 2, 4 and 5, so whatever that key
                        // yields becomes the action text of all three.
                        actionText = Codec.StringDecoder.DecodeString(26932);
                        hintText = Codec.StringDecoder.DecodeString(26949);
                    }
                    else
                    {
                        flag = !(this.stage == 3);
                        if (!flag)
                        {
                            titleText = Codec.StringDecoder.DecodeString(26966);
                            subtitleText = Codec.StringDecoder.DecodeString(27007);
                            sourceText = Codec.StringDecoder.DecodeString(27044);
                            targetText = Codec.StringDecoder.DecodeString(27079);
                            // Key 27096 is also the action key for stage 6, so stages 3 and 6 show
                            // the same action text.
                            actionText = Codec.StringDecoder.DecodeString(27096);
                            hintText = Codec.StringDecoder.DecodeString(27117);
                        }
                        else
                        {
                            flag = !(this.stage == 4);
                            if (!flag)
                            {
                                titleText = Codec.StringDecoder.DecodeString(27136);
                                subtitleText = Codec.StringDecoder.DecodeString(27159);
                                sourceText = Codec.StringDecoder.DecodeString(27172);
                                targetText = Codec.StringDecoder.DecodeString(27185);
                                actionText = Codec.StringDecoder.DecodeString(26932);
                                // Stages 4 and 5 share both action key 26932 and hint key 27198.
                                // They differ only in their title, subtitle, source and target
                                // keys.
                                hintText = Codec.StringDecoder.DecodeString(27198);
                            }
                            else
                            {
                                flag = !(this.stage == 5);
                                if (!flag)
                                {
                                    titleText = Codec.StringDecoder.DecodeString(27217);
                                    subtitleText = Codec.StringDecoder.DecodeString(27254);
                                    sourceText = Codec.StringDecoder.DecodeString(27269);
                                    targetText = Codec.StringDecoder.DecodeString(27282);
                                    actionText = Codec.StringDecoder.DecodeString(26932);
                                    hintText = Codec.StringDecoder.DecodeString(27198);
                                }
                                else
                                {
                                    flag = !(this.stage == 6);
                                    if (!flag)
                                    {
                                        titleText = Codec.StringDecoder.DecodeString(27293);
                                        subtitleText = Codec.StringDecoder.DecodeString(27308);
                                        sourceText = Codec.StringDecoder.DecodeString(27339);
                                        targetText = Codec.StringDecoder.DecodeString(27370);
                                        // Reuses stage 3's action key, while the other five keys
                                        // in this branch are its own.
                                        actionText = Codec.StringDecoder.DecodeString(27096);
                                        hintText = Codec.StringDecoder.DecodeString(27381);
                                    }
                                    else
                                    {
                                        // Stage 7 is the last value tested. A stage of 8, a
                                        // negative stage or any other unmatched value falls
                                        // through every else, and the method returns with all
                                        // seven strings unchanged.
                                        flag = !(this.stage == 7);
                                        if (!flag)
                                        {
                                            // None of the six keys in this branch is used by any
                                            // other stage.
                                            titleText = Codec.StringDecoder.DecodeString(27398);
                                            subtitleText = Codec.StringDecoder.DecodeString(27417);
                                            sourceText = Codec.StringDecoder.DecodeString(27436);
                                            targetText = Codec.StringDecoder.DecodeString(27453);
                                            actionText = Codec.StringDecoder.DecodeString(27474);
                                            hintText = Codec.StringDecoder.DecodeString(27493);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
