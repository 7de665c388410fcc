/*
 * Handles click actions on a preset group tile: clearing a loaded group's images and generated
 * controls, renaming the group, and deleting it. Each action reads its target from InText__p.Text,
 * which holds the tile image's Name. From that Name it derives the bare group name and the sibling
 * control names by swapping the "____l_Image_l____" marker for other "____l_X_l____" markers.
 * Controls are found with FindName and released from the name scope with UnregisterName, so the
 * same names can be registered again later. Rename and delete keep the tile controls,
 * Group_ListBox, the Shift_JIS list file MM\SysF\@PresetListGroup.txt and the group folder under
 * MM\SamP in step. Clearing runs through a wrapper that retries once after a one-second pause.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Media;
using System.Threading;
using Timer = System.Threading.Timer;
using System.Windows.Markup;
using System.Windows.Media.Effects;
using System.Resources;
using Microsoft.Win32;
using Microsoft.VisualBasic;

namespace Pix_Lunch
{
    public partial class MainWindow
    {
        /// <summary>
        /// PlayList Image_cache Removal
        /// </summary>
        private void ClearPictureGroup_Func(ref string oTargetItem)
        {
            // The argument is a tile image Name of the form <group>____l_Image_l____. Removing the
            // marker gives the bare group name, which prefixes every per-group control below; for
            // "Cats____l_Image_l____" that is "Cats". The method never assigns oTargetItem, so
            // passing it by ref changes nothing for the caller.
            string GetTargetItem = Regex.Replace(oTargetItem, Regex.Escape("____l_Image_l____"), "");
            // The tile's WrapPanel in PresetGroup_Wrap uses the same prefix with the Grid marker,
            // e.g. "Cats____l_Grid_l____".
            string oTargetItemGrid = Regex.Replace(oTargetItem, Regex.Escape("____l_Image_l____"), "____l_Grid_l____");

            // FindName returns null when no element has that name. The cast then yields null and
            // the next FindName call throws NullReferenceException, which
            // ClearPictureGroup_macro_Func catches.
            WrapPanel PresetGroupWrap_tobject = (WrapPanel)PresetGroup_Wrap.FindName(oTargetItemGrid);
            string Label_Name = Regex.Replace(oTargetItem, Regex.Escape("____l_Image_l____"), "____l_Label_l____");
            Label PresetGroupWrapLabel_tobject = (Label)PresetGroupWrap_tobject.FindName(Label_Name);
            // Appending "" turns the label's object Content into a string, and gives "" rather
            // than a null reference when Content is null.
            var text = PresetGroupWrapLabel_tobject.Content + "";            

            // The status label is read as space-separated tokens: a leading number, a load state,
            // then an item count. For "3 読込済 120", LoadState becomes "読込済" and GroupItemCount
            // becomes 120.
            Regex r1 = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);

            // The leading number and its spaces are stripped so that r1 then matches the state
            // token. \w in .NET also matches Japanese characters, so the (^\w*) replace below
            // strips the whole state word.
            text = Regex.Replace(text, @"(^\d*)", "");
            text = Regex.Replace(text, @"(^\s*)", "");

            Match m2 = r1.Match(text);
            // Concatenating the Match with "" yields its matched text. r1 always succeeds because
            // \S* may match nothing, in which case the text is "".
            string LoadState = "" + m2;
            text = Regex.Replace(text, @"(^\w*)", "");
            text = Regex.Replace(text, @"(^\s*)", "");

            Match m3 = r1.Match(text);
            string ItemCountText = "" + m3;
            // Int32.Parse throws FormatException when the token is empty or not a number. Both
            // counts are parsed before LoadState is checked, so even a 未読込 tile needs a
            // well-formed label and total label, or the call fails before anything changes.
            Int32 GroupItemCount = Int32.Parse(ItemCountText);


            // The total label has the form "Total  N  group  M  Items". Stripping three tokens and
            // their spaces leaves M. For "Total  5  group  300  Items", AllItemCount
            // becomes 300.
            string Totalcontent = "" + TotalLoadItemsAllCount.Content;
            Totalcontent = Regex.Replace(Totalcontent, @"(^\S*)", "");
            Totalcontent = Regex.Replace(Totalcontent, @"(^\s*)", "");
            Totalcontent = Regex.Replace(Totalcontent, @"(^\S*)", "");
            Totalcontent = Regex.Replace(Totalcontent, @"(^\s*)", "");
            Totalcontent = Regex.Replace(Totalcontent, @"(^\S*)", "");
            Totalcontent = Regex.Replace(Totalcontent, @"(^\s*)", "");
            Match m33 = r1.Match(Totalcontent);
            Totalcontent = "" + m33;
            // AllItemCount is used only to derive the remaining item count that is written back
            // below.
            Int32 AllItemCount = Int32.Parse(Totalcontent);


            // Only the two exact state words are acted on. Any other token, including an empty
            // one, falls through both branches and the method returns without changing anything.
            if (LoadState == "未読込")
            {
                MessageBox.Show("まだ読み込まれてません");
            }  else if (LoadState == "読込済"){

                //画像を描画していたのを消す
                QuickALLDelete_func(GetTargetItem);

                //ラベルの文字列を未読込に変更
                PresetGroupWrapLabel_tobject.Content = Regex.Replace("" + PresetGroupWrapLabel_tobject.Content, @"読込済", @"未読込");
                // The text swap just above replaces only the state word, so the leading number and
                // the count keep their places: "3 読込済 120" becomes "3 未読込 120". The dark blue
                // foreground then marks the tile as not loaded.
                PresetGroupWrapLabel_tobject.Foreground = Brushes.DarkBlue;

                //描画されているPlayListGroupのアイコン画像を削除
                PicThumb_NotOrEnos_ListBox.Items.Remove(GetTargetItem);
                // Both list boxes hold the bare group name, so removing by that string drops its
                // entry from each.
                Edit_ManyLPpreset_Select.Items.Remove(GetTargetItem);

                string macroMode = "DELETE";
                string macroTarget = GetTargetItem;
                // The macro helper takes both arguments by ref, so the mode and name are first
                // copied into locals. It receives the bare group name together with the mode
                // "DELETE".
                Macro_LPpreset_NotLayoutSetting_func(ref macroMode, ref macroTarget);

                // This count is read after the Remove above, so it no longer includes this group.
                // Suppose the list now holds 4 entries, the old total was "Total  5  group  300
                // Items" and this group had 120. The label then becomes "Total  4  group  180
                // Items". That text keeps the three-token layout the parser above expects on the
                // next call.
                var LoadedGroupCount = PicThumb_NotOrEnos_ListBox.Items.Count;
                var RemainingItemCount = AllItemCount - GroupItemCount;
                TotalLoadItemsAllCount.Content = "Total  " + LoadedGroupCount + "  group  " + RemainingItemCount + "  Items";

                
                        // From here the group's generated controls under PictureWrap are taken
                        // apart. Each control is looked up by the group name plus its marker
                        // before its name is unregistered, because FindName can no longer see a
                        // name once it is gone. RegisterName throws for a name already in the
                        // scope, so building this group again would fail if these names stayed
                        // registered.
                        string Grid_Name = GetTargetItem + "____l_GroupGrid_l____";
                        WrapPanel Grid = (WrapPanel)this.PictureWrap.FindName(Grid_Name);

                        string TittleStack_Name = GetTargetItem + "____l_TittleStack_l____";
                        // The sub-panels are fetched first because the controls below are removed
                        // from their Children collections.
                        StackPanel TittleStack = (StackPanel)Grid.FindName(TittleStack_Name);

                        string TittleSub_Name = GetTargetItem + "____l_TittleSub_l____";
                        StackPanel TittleSub = (StackPanel)Grid.FindName(TittleSub_Name);

                        string TagGroup_Name = GetTargetItem + "____l_TagGroup_l____";
                        StackPanel TagGroup = (StackPanel)Grid.FindName(TagGroup_Name);

                        string SortStack_Name = GetTargetItem + "____l_SortStack_l____";
                        StackPanel SortStack = (StackPanel)Grid.FindName(SortStack_Name);

                        string TittleSubSub_Name = GetTargetItem + "____l_TittleSubSub_l____";
                        StackPanel TittleSubSub = (StackPanel)Grid.FindName(TittleSubSub_Name);


                        string PartsWrap_Nameget = GetTargetItem + "____l_ListPass_l____";
                        var PlayList_Listbox = (System.Windows.Controls.ListBox)PictureWrap.FindName(PartsWrap_Nameget);
                        // The three list boxes are looked up through PictureWrap and are handled
                        // by name only.
                        this.UnregisterName(PlayList_Listbox.Name);

                        string PartsWrapIndex_Nameget = GetTargetItem + "____l_ListIndex_l____";
                        var PlayList_IndexList = (System.Windows.Controls.ListBox)PictureWrap.FindName(PartsWrapIndex_Nameget);
                        this.UnregisterName(PlayList_IndexList.Name);

                        string PartsWrapCheck_Nameget = GetTargetItem + "____l_ListCheck_l____";
                        var PlayList_CheckList = (System.Windows.Controls.ListBox)PictureWrap.FindName(PartsWrapCheck_Nameget);
                        this.UnregisterName(PlayList_CheckList.Name);

                        string SortCombo_Name = GetTargetItem + "____l_SortCombo_l____";
                        ComboBox SortCombo = (ComboBox)SortStack.FindName(SortCombo_Name);
                        SortStack.Children.Remove(SortCombo);
                        // Each block follows the same pattern: find the control by its prefixed
                        // name, remove it from the panel holding it, then unregister it. If any
                        // lookup returns null, the .Name access that follows throws. The teardown
                        // then stops partway, with the label already switched to 未読込 and the lists
                        // already updated.
                        this.UnregisterName(SortCombo.Name);



                        string PLText_Name = GetTargetItem + "____l_PLtext_l____";
                        System.Windows.Controls.TextBox PLText = (System.Windows.Controls.TextBox)TittleStack.FindName(PLText_Name);
                        TittleStack.Children.Remove(PLText);
                        this.UnregisterName(PLText.Name);

                        string Indtextext_Name = GetTargetItem + "____l_Indtext_l____";
                        System.Windows.Controls.TextBox Indtext = (System.Windows.Controls.TextBox)TittleStack.FindName(Indtextext_Name);
                        TittleStack.Children.Remove(Indtext);
                        this.UnregisterName(Indtext.Name);

                        string TPtextext_Name = GetTargetItem + "____l_TPtext_l____";
                        System.Windows.Controls.TextBox TPtext = (System.Windows.Controls.TextBox)TittleStack.FindName(TPtextext_Name);
                        TittleStack.Children.Remove(TPtext);
                        this.UnregisterName(TPtext.Name);

                        string GTPtext_Name = GetTargetItem + "____l_GTPtext_l____";
                        System.Windows.Controls.TextBox GTPtext = (System.Windows.Controls.TextBox)TittleStack.FindName(GTPtext_Name);
                        TittleStack.Children.Remove(GTPtext);
                        this.UnregisterName(GTPtext.Name);


                        string cTimeT_Name = GetTargetItem + "____l_cTimeT_l____";
                        System.Windows.Controls.TextBox cTimeT = (System.Windows.Controls.TextBox)TittleSub.FindName(cTimeT_Name);
                        TittleSub.Children.Remove(cTimeT);
                        this.UnregisterName(cTimeT.Name);

                        string sTimeT_Name = GetTargetItem + "____l_sTimeT_l____";
                        System.Windows.Controls.TextBox sTimeT = (System.Windows.Controls.TextBox)TittleSub.FindName(sTimeT_Name);
            TittleSub.Children.Remove(sTimeT);
                        this.UnregisterName(sTimeT.Name);


                        string tCountT_Name = GetTargetItem + "____l_tCountT_l____";
                        System.Windows.Controls.TextBox tCountT = (System.Windows.Controls.TextBox)TittleSub.FindName(tCountT_Name);
                        TittleSub.Children.Remove(tCountT);
                        this.UnregisterName(tCountT.Name);

                        string tFpassT_Name = GetTargetItem + "____l_tFpassT_l____";
                        ComboBox tFpassT = (ComboBox)TittleSub.FindName(tFpassT_Name);
                        TittleSub.Children.Remove(tFpassT);
                        this.UnregisterName(tFpassT.Name);

                        string labelAT_Name = GetTargetItem + "____l_labelAT_l____";
            // The tag controls come in pairs sharing a letter, A through F. Each pair is a
            // ComboBox whose marker ends in T and a Label whose marker ends in L, and TagGroup
            // holds all of them.
            ComboBox labelAT = (ComboBox)TagGroup.FindName(labelAT_Name);
            TagGroup.Children.Remove(labelAT);
                        this.UnregisterName(labelAT.Name);

                        string labelBT_Name = GetTargetItem + "____l_labelBT_l____";
            ComboBox labelBT = (ComboBox)TagGroup.FindName(labelBT_Name);
             TagGroup.Children.Remove(labelBT);
                        this.UnregisterName(labelBT.Name);

                        string labelCT_Name = GetTargetItem + "____l_labelCT_l____";
            ComboBox labelCT = (ComboBox)TagGroup.FindName(labelCT_Name);
            TagGroup.Children.Remove(labelCT);
                        this.UnregisterName(labelCT.Name);

                        string labelDT_Name = GetTargetItem + "____l_labelDT_l____";
            ComboBox labelDT = (ComboBox)TagGroup.FindName(labelDT_Name);
            TagGroup.Children.Remove(labelDT);
                        this.UnregisterName(labelDT.Name);

                        string labelET_Name = GetTargetItem + "____l_labelET_l____";
            ComboBox labelET = (ComboBox)TagGroup.FindName(labelET_Name);
            TagGroup.Children.Remove(labelET);
                        this.UnregisterName(labelET.Name);

                        string labelFT_Name = GetTargetItem + "____l_labelFT_l____";
            ComboBox labelFT = (ComboBox)TagGroup.FindName(labelFT_Name);
            TagGroup.Children.Remove(labelFT);
                        this.UnregisterName(labelFT.Name);

                        string labelAL_Name = GetTargetItem + "____l_labelAL_l____";
            Label labelAL = (Label)TagGroup.FindName(labelAL_Name);
            TagGroup.Children.Remove(labelAL);
                        this.UnregisterName(labelAL.Name);

                        string labelBL_Name = GetTargetItem + "____l_labelBL_l____";
            Label labelBL = (Label)TagGroup.FindName(labelBL_Name);
            TagGroup.Children.Remove(labelBL);
                        this.UnregisterName(labelBL.Name);

                        string labelCL_Name = GetTargetItem + "____l_labelCL_l____";
            Label labelCL = (Label)TagGroup.FindName(labelCL_Name);
            TagGroup.Children.Remove(labelCL);
                        this.UnregisterName(labelCL.Name);

                        string labelDL_Name = GetTargetItem + "____l_labelDL_l____";
            Label labelDL = (Label)TagGroup.FindName(labelDL_Name);
            TagGroup.Children.Remove(labelDL);
                        this.UnregisterName(labelDL.Name);

                        string labelEL_Name = GetTargetItem + "____l_labelEL_l____";
            Label labelEL = (Label)TagGroup.FindName(labelEL_Name);
            TagGroup.Children.Remove(labelEL);
                        this.UnregisterName(labelEL.Name);

                        string labelFL_Name = GetTargetItem + "____l_labelFL_l____";
            Label labelFL = (Label)TagGroup.FindName(labelFL_Name);
            TagGroup.Children.Remove(labelFL);
                        this.UnregisterName(labelFL.Name);

                        string cTimeL_Name = GetTargetItem + "____l_cTimeL_l____";
            Label cTimeL = (Label)TittleSub.FindName(cTimeL_Name);
            TittleSub.Children.Remove(cTimeL);
                        this.UnregisterName(cTimeL.Name);

                        string sTimeL_Name = GetTargetItem + "____l_sTimeL_l____";
            Label sTimeL = (Label)TittleSub.FindName(sTimeL_Name);
            TittleSub.Children.Remove(sTimeL);
                        this.UnregisterName(sTimeL.Name);

                        string tCountL_Name = GetTargetItem + "____l_tCountL_l____";
            Label tCountL = (Label)TittleSub.FindName(tCountL_Name);
            TittleSub.Children.Remove(tCountL);
                        this.UnregisterName(tCountL.Name);

                        string tFoldL_Name = GetTargetItem + "____l_tFoldL_l____";
            Label tFoldL = (Label)TittleSub.FindName(tFoldL_Name);
            TittleSub.Children.Remove(tFoldL);
                        this.UnregisterName(tFoldL.Name);

                        string PLlabel_Name = GetTargetItem + "____l_PLlabel_l____";
            Label PLlabel = (Label)TittleSub.FindName(PLlabel_Name);
            TittleSub.Children.Remove(PLlabel);
                        this.UnregisterName(PLlabel.Name);

                        string TPlabel_Name = GetTargetItem + "____l_TPlabel_l____";
            Label TPlabel = (Label)TittleSub.FindName(TPlabel_Name);
            TittleSub.Children.Remove(TPlabel);
                        this.UnregisterName(TPlabel.Name);

                        string GTPlabel_Name = GetTargetItem + "____l_GTPlabel_l____";
            Label GTPlabel = (Label)TittleStack.FindName(GTPlabel_Name);
                        TittleStack.Children.Remove(GTPlabel);
                        this.UnregisterName(GTPlabel.Name);

                        string Indlabel_Name = GetTargetItem + "____l_Indlabel_l____";
            Label Indlabel = (Label)TittleStack.FindName(Indlabel_Name);
                        TittleStack.Children.Remove(Indlabel);
                        this.UnregisterName(Indlabel.Name);

                        string SortAddBtn_Name = GetTargetItem + "____l_SortAddBtn_l____";
            Button SortAddBtn = (Button)SortStack.FindName(SortAddBtn_Name);
            SortStack.Children.Remove(SortAddBtn);
                        this.UnregisterName(SortAddBtn.Name);

                        string SortDelBtn_Name = GetTargetItem + "____l_SortDelBtn_l____";
            Button SortDelBtn = (Button)SortStack.FindName(SortDelBtn_Name);
            SortStack.Children.Remove(SortDelBtn);
                        this.UnregisterName(SortDelBtn.Name);

                        string SortNameSortBtn_Name = GetTargetItem + "____l_SortNameSortBtn_l____";
            Button SortNameSortBtn = (Button)SortStack.FindName(SortNameSortBtn_Name);
            SortStack.Children.Remove(SortNameSortBtn);
                        this.UnregisterName(SortNameSortBtn.Name);

                        string ButtonHandS_Name = GetTargetItem + "____l_ButtonHandS_l____";
            Button ButtonHandS = (Button)SortStack.FindName(ButtonHandS_Name);
            SortStack.Children.Remove(ButtonHandS);
                        this.UnregisterName(ButtonHandS.Name);

                        string SortComboLb_Name = GetTargetItem + "____l_SortComboLb_l____";
            Label SortComboLb = (Label)SortStack.FindName(SortComboLb_Name);
            SortStack.Children.Remove(SortComboLb);
                        this.UnregisterName(SortComboLb.Name);

                        string SortShowBtn_Name = GetTargetItem + "____l_SortShowBtn_l____";
            Button SortShowBtn = (Button)SortStack.FindName(SortShowBtn_Name);
            SortStack.Children.Remove(SortShowBtn);
                        this.UnregisterName(SortShowBtn.Name);

                        string SortTxt_Name = GetTargetItem + "____l_SortTxt_l____";
            System.Windows.Controls.TextBox SortTxt = (System.Windows.Controls.TextBox)SortStack.FindName(SortTxt_Name);
            SortStack.Children.Remove(SortTxt);
                        this.UnregisterName(SortTxt.Name);

                        string SortIndexTxt_Name = GetTargetItem + "____l_SortIndexTxt_l____";
            System.Windows.Controls.TextBox SortIndexTxt = (System.Windows.Controls.TextBox)SortStack.FindName(SortIndexTxt_Name);
            SortStack.Children.Remove(SortIndexTxt);
                        this.UnregisterName(SortIndexTxt.Name);

                        string tFoldT_Name = GetTargetItem + "____l_tFoldT_l____";
            System.Windows.Controls.TextBox tFoldT = (System.Windows.Controls.TextBox)SortStack.FindName(tFoldT_Name);
            TittleSub.Children.Remove(tFoldT);
                        this.UnregisterName(tFoldT.Name);


                        string SearchTxt_Name = GetTargetItem + "____l_SearchTxt_l____";
            System.Windows.Controls.TextBox SearchTxt = (System.Windows.Controls.TextBox)TittleSubSub.FindName(SearchTxt_Name);
            TittleSubSub.Children.Remove(SearchTxt);
                        this.UnregisterName(SearchTxt.Name);

                        string DisSearchExt_Name = GetTargetItem + "____l_DisSearchExt_l____";
            ComboBox DisSearchExt = (ComboBox)TittleSubSub.FindName(DisSearchExt_Name);
            TittleSubSub.Children.Remove(DisSearchExt);
                        this.UnregisterName(DisSearchExt.Name);

                        string LocalSoftSet_Name = GetTargetItem + "____l_LocalSoftSet_l____";
            ComboBox LocalSoftSet = (ComboBox)TittleSubSub.FindName(LocalSoftSet_Name);
                        TittleSubSub.Children.Remove(LocalSoftSet);
                        this.UnregisterName(LocalSoftSet.Name);


                        string DeepFolder_Name = GetTargetItem + "____l_DeepFolder_l____";
            System.Windows.Controls.TextBox DeepFolder = (System.Windows.Controls.TextBox)TittleSubSub.FindName(DeepFolder_Name);
            TittleSubSub.Children.Remove(DeepFolder);
                        this.UnregisterName(DeepFolder.Name);

                        string TrimPicture_Name = GetTargetItem + "____l_TrimPicture_l____";
            System.Windows.Controls.TextBox TrimPicture = (System.Windows.Controls.TextBox)TittleSubSub.FindName(TrimPicture_Name);
            TittleSubSub.Children.Remove(TrimPicture);
                        this.UnregisterName(TrimPicture.Name);

                        // The PicWrap panel is only looked up here. It is then removed from Grid
                        // together with the five sub-panels, once their own children are gone.
                        string PrevRange_Name = GetTargetItem + "____l_PicWrap_l____";
            WrapPanel PrevRange = (WrapPanel)Grid.FindName(PrevRange_Name);
                        Grid.Children.Remove(TittleSub);
                        Grid.Children.Remove(TittleStack);
                        Grid.Children.Remove(TagGroup);
                        Grid.Children.Remove(SortStack);
                        Grid.Children.Remove(TittleSubSub);
                        Grid.Children.Remove(PrevRange);

            // Panel names are released only after every lookup through those panels has been done.
            this.UnregisterName(TittleStack.Name);
                        this.UnregisterName(TittleSub.Name);
                        this.UnregisterName(TagGroup.Name);
                        this.UnregisterName(SortStack.Name);
                        this.UnregisterName(TittleSubSub.Name);
                        this.UnregisterName(PrevRange.Name);

                        // The group panel's own name is released last, after everything that was
                        // found through it.
                        this.UnregisterName(Grid.Name);
            }
        }

        //PlayListのIMAGEキャッシュ削除
        private void ClearPictureGroup_macro_Func()
        {
            // InText__p.Text is the tile image Name chosen for the action. It is read once, so
            // both attempts use the same target.
            string oTargetItem = InText__p.Text;

            try
            {
                // Any exception from the first attempt, such as a failed lookup or parse, leads to
                // exactly one retry.
                ClearPictureGroup_Func(ref oTargetItem);
            } catch
            {
                // Thread.Sleep blocks the calling thread, which for a click handler is the UI
                // thread, so the window stops responding for that second. If the first attempt got
                // past switching the label to 未読込, the retry reads that state and only shows the
                // not-loaded message.
                System.Threading.Thread.Sleep(1000);//１秒待っとく

                //再試行
                try
                {
                    ClearPictureGroup_Func(ref oTargetItem);
                } catch
                {
                    // After a second failure the error is reported in a message box, and nothing
                    // is thrown to the caller.
                    MessageBox.Show("何らかの理由でキャッシュを削除できませんでした、もう一度削除を試みてください");
                }
                
            }

        }
        private void ClearPictureGroup_Click(object sender, EventArgs e)
        {
            // The handler only forwards to the wrapper, so clicking also gets the retry behaviour.
            ClearPictureGroup_macro_Func();
        }
        private void RenamePlayListGroup_Click(object sender, EventArgs e)
        {
            // The tile's Text box holds the proposed new name, and list_name__ is the current bare
            // name: "Cats____l_Image_l____" gives "Cats".
            string list_name = InText__p.Text;
            string list_name__ = Regex.Replace(list_name, Regex.Escape("____l_Image_l____"), "");

            //名前変更候補文字列に対して、適切か
            //PlayList名
            string Textext_Name3 = Regex.Replace(list_name, Regex.Escape("____l_Image_l____"), "____l_Text_l____");
            string Gridext_Name3 = Regex.Replace(list_name, Regex.Escape("____l_Image_l____"), "____l_Grid_l____");
            string labelobjext_Name3 = Regex.Replace(list_name, Regex.Escape("____l_Image_l____"), "____l_Label_l____");
            // The text box and label are found through the tile panel named with the Grid marker.
            // A missing tile makes the FindName call on null throw.
            WrapPanel GridobjectCache3 = (WrapPanel)this.PresetGroup_Wrap.FindName(Gridext_Name3);
            System.Windows.Controls.TextBox PRegion3 = (System.Windows.Controls.TextBox)GridobjectCache3.FindName(Textext_Name3);
            Label labelobjectobjectCache3 = (Label)GridobjectCache3.FindName(labelobjext_Name3);
            // The proposed name is shown in a message box before it is validated.
            MessageBox.Show("" + PRegion3.Text);


            // The checks run in order and the first match wins. The new name must not be empty,
            // must have no whitespace, must not start with a digit, and must contain only word
            // characters, with underscore allowed. The " *" in the last pattern can match nothing,
            // so any single non-word character rejects the name.
            if (PRegion3.Text == "")
            {
                MessageBox.Show("プリセット名が入力されてません");
            }
            else if (Regex.IsMatch(PRegion3.Text, @"(\s)"))
            {
                MessageBox.Show("空白文字は使用できません");
            }
            else if (Regex.IsMatch(PRegion3.Text, @"(^\d)"))
            {

                // The leading-digit and symbol checks matter because the new name later becomes
                // the start of control Name values. WPF accepts only letters, digits and
                // underscores there, with no digit first.
                MessageBox.Show("先頭文字に数字は使えません");
            }
            else if (Regex.IsMatch(PRegion3.Text, @"(\W *)"))
            {

                MessageBox.Show("記号文字は使えません");
            }
            else
            {


                // Nothing is written until the user answers Yes; answering No leaves everything as
                // it was.
                MessageBoxResult result = MessageBox.Show("プリセット名  【  " + list_name__ + "  】  を  【  " + PRegion3.Text + "  】  に変更しますか？", "確認画面", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    //名前変更先が既存かどうか
                    int DuplicateCount = 0;
                    // The duplicate check is an exact, case-sensitive match against the group
                    // list, plus a folder of that name already under MM\SamP. Renaming a preset to
                    // its own current name counts as a duplicate.
                    string[] buf2 = Group_ListBox.Items.Cast<string>().ToArray();
                    foreach (string LS__ in buf2)
                    {
                        if (LS__ == PRegion3.Text)
                        {
                            DuplicateCount = DuplicateCount + 1;
                        }
                    }
                    // The folder test also catches a name that has a folder under MM\SamP but no
                    // entry in Group_ListBox.
                    if (System.IO.Directory.Exists(Environment.CurrentDirectory + "\\MM\\SamP\\" + PRegion3.Text))
                    {
                        DuplicateCount = DuplicateCount + 1;
                    }

                    if (DuplicateCount == 0)
                    {


                        //PlayList名を書き込む
                        string dir = Environment.CurrentDirectory;
                        // The list file is rebuilt from Group_ListBox, not from its own contents.
                        // Opening it with append false truncates it, then an append-mode writer
                        // writes each entry, replacing every entry equal to the old name with the
                        // new one. For entries A, Cats, B renamed to Dogs, the file becomes A,
                        // Dogs, B, one per line, in Shift_JIS.
                        string myPath2 = dir + "\\MM\\SysF\\@PresetListGroup.txt";
                        System.IO.StreamWriter WM2 = new System.IO.StreamWriter(myPath2, false, System.Text.Encoding.GetEncoding("shift_jis"));
                        WM2.Write("");
                        WM2.Close();
                        System.IO.StreamWriter WM3 = new System.IO.StreamWriter(myPath2, true, System.Text.Encoding.GetEncoding("shift_jis"));
                        string[] buf = Group_ListBox.Items.Cast<string>().ToArray();
                        foreach (string LS__ in buf)
                        {
                            if (LS__ == list_name__)
                            {
                                WM3.WriteLine(PRegion3.Text);
                            }
                            else
                            {
                                WM3.WriteLine(LS__);
                            }
                        }
                        WM3.Close();

                        //PlayListGroup欄の名前を変更
                        Group_ListBox.Items.Clear();

                        // Group_ListBox was cleared and is now reloaded from the file just
                        // written, so its contents and order mirror the file line for line.
                        string filepath = dir + "\\MM\\SysF\\@PresetListGroup.txt";
                        string todo = "";
                        System.IO.StreamReader str = new System.IO.StreamReader(filepath, System.Text.Encoding.GetEncoding("shift_jis"));
                        while ((todo = str.ReadLine()) != null)
                        {
                            Group_ListBox.Items.Add(todo);
                        }
                        str.Close();

                        //フォーダ名をかえる
                        // The preset text file is renamed while it is still inside the old folder.
                        // Only after that is the folder itself moved to the new name. The reverse
                        // order would look for the file under a path that no longer exists.
                        System.IO.File.Move(dir + "\\MM\\SamP\\" + list_name__ + "\\" + list_name__ + ".txt", dir + "\\MM\\SamP\\" + list_name__ + "\\" + PRegion3.Text + ".txt");
                        // Directory.Move throws if the target folder already exists, which the
                        // duplicate check above rules out.
                        System.IO.Directory.Move(dir + "\\MM\\SamP\\" + list_name__, dir + "\\MM\\SamP\\" + PRegion3.Text);


                        //フォーダ名の中身を書き換える
                        int count_task = 0;
                        // The preset file's first line is replaced by the new name and all later
                        // lines are kept, with AddFolderListBox as a scratch buffer. For lines
                        // "Cats", "x", "y" the file becomes "Dogs", "x", "y". Anything already in
                        // AddFolderListBox would be written into the file too, so it has to be
                        // empty at this point.
                        string filepath2 = dir + "\\MM\\SamP\\" + PRegion3.Text + "\\" + PRegion3.Text + ".txt";
                        string todo2 = "";
                        System.IO.StreamReader str2 = new System.IO.StreamReader(filepath2, System.Text.Encoding.GetEncoding("shift_jis"));
                        while ((todo2 = str2.ReadLine()) != null)
                        {
                            // count_task is 0 only while the first line is read, which is the line
                            // being replaced.
                            if (count_task == 0)
                            {
                                AddFolderListBox.Items.Add("" + PRegion3.Text);
                            }
                            else
                            {
                                AddFolderListBox.Items.Add(todo2);
                            }

                            count_task = count_task + 1;

                        }

                        str2.Close();

                        string myPath_ = dir + "\\MM\\SamP\\" + PRegion3.Text + "\\" + PRegion3.Text + ".txt";
                        // The rewrite uses the same truncate-then-append steps as the list file
                        // above.
                        System.IO.StreamWriter W2_ = new System.IO.StreamWriter(myPath_, false, System.Text.Encoding.GetEncoding("shift_jis"));
                        W2_.Write("");
                        W2_.Close();
                        System.IO.StreamWriter W3_ = new System.IO.StreamWriter(myPath_, true, System.Text.Encoding.GetEncoding("shift_jis"));
                        string[] buff = AddFolderListBox.Items.Cast<string>().ToArray();
                        foreach (string LS__ in buff)
                        {
                            W3_.WriteLine(LS__);
                        }
                        W3_.Close();
                        // Clearing the buffer leaves AddFolderListBox empty for its next use.
                        AddFolderListBox.Items.Clear();


                        //playlistの中にある名前を変更する
                        string GridobjectCache3_ = list_name__ + "____l_Grid_l____";
                        string Textext_Name3_ = list_name__ + "____l_Text_l____";
                        string labelobjectCache3_ = list_name__ + "____l_Label_l____";
                        string Imageext_Name3_ = list_name__ + "____l_Image_l____";
                        WrapPanel GridobjectCache_3 = (WrapPanel)this.PresetGroup_Wrap.FindName(GridobjectCache3_);
                        System.Windows.Controls.TextBox PRegion_3 = (System.Windows.Controls.TextBox)GridobjectCache_3.FindName(Textext_Name3_);
                        System.Windows.Controls.Image ifNoImage_3 = (System.Windows.Controls.Image)GridobjectCache_3.FindName(Imageext_Name3_);
                        Label labelobjectobjectCache_3 = (Label)GridobjectCache_3.FindName(labelobjectCache3_);

                        this.UnregisterName(GridobjectCache_3.Name);
                        this.UnregisterName(PRegion_3.Name);
                        this.UnregisterName(ifNoImage_3.Name);
                        this.UnregisterName(labelobjectobjectCache_3.Name);

                        GridobjectCache_3.Name = PRegion3.Text + "____l_Grid_l____";
                        PRegion_3.Name = PRegion3.Text + "____l_Text_l____";
                        ifNoImage_3.Name = PRegion3.Text + "____l_Image_l____";
                        labelobjectobjectCache_3.Name = PRegion3.Text + "____l_Label_l____";

                        // The panel is registered through PresetGroup_Wrap and the other three
                        // through the window. Each RegisterName call uses the nearest name scope
                        // up the element tree.
                        this.PresetGroup_Wrap.RegisterName(GridobjectCache_3.Name, GridobjectCache_3);
                        this.RegisterName(PRegion_3.Name, PRegion_3);
                        this.RegisterName(ifNoImage_3.Name, ifNoImage_3);
                        this.RegisterName(labelobjectobjectCache_3.Name, labelobjectobjectCache_3);


                    }
                    else if (DuplicateCount > 0)
                    {
                        // Reached when the list already has the name or a folder of that name
                        // exists; nothing has been written at that point.
                        MessageBox.Show("すでにそのプリセットは存在しています");
                    }




                }
                else if (result == MessageBoxResult.No)
                {
                }
            }
        }
        private void CopyPlayListGroup_Click(object sender, EventArgs e)
        {
            MessageBox.Show("未実装");
        }
        private void DeletePlayListGroup_Click(object sender, EventArgs e)
        {
            // Same target convention as rename: InText__p.Text is the tile image Name, and
            // stripping the marker gives the group name.
            string list_name = InText__p.Text;
            string list_name__ = Regex.Replace(list_name, Regex.Escape("____l_Image_l____"), "");


            //プリセット削除確認
            MessageBoxResult result = MessageBox.Show("プリセット名  【  " + list_name__ + "  】  を削除しますか？", "確認画面", MessageBoxButton.YesNo);

            if (result == MessageBoxResult.Yes)
            {
                // All paths are built from Environment.CurrentDirectory, so they depend on the
                // process's working directory at the moment of the click.
                string dir = Environment.CurrentDirectory;
                // The list file path is built twice, once here and again below, and both
                // point to the same file.
                string myPath2 = dir + "\\MM\\SysF\\@PresetListGroup.txt";
                string delFolderpath = dir + "\\MM\\SamP\\" + list_name__;
                List<string> buff2 = new List<string>();


                // The group folder is sent to the Recycle Bin before the list file is touched. If
                // this call throws, for example because the folder does not exist, the list file,
                // Group_ListBox and the tile stay as they were. OnlyErrorDialogs shows the shell's
                // dialogs only when an error occurs.
                Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(delFolderpath, Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs, Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin);

                //PlayListGroupから名前を削除する
                string filepath = dir + "\\MM\\SysF\\@PresetListGroup.txt";
                string todo = "";
                System.IO.StreamReader str1 = new System.IO.StreamReader(filepath, System.Text.Encoding.GetEncoding("shift_jis"));
                // Every line exactly equal to the group name is dropped. The other lines keep
                // their order and are held in buff2 until the file is rewritten.
                while ((todo = str1.ReadLine()) != null)
                {
                    if (todo != list_name__)
                    {
                        buff2.Add(todo);
                    }

                }
                str1.Close();

                // Same truncate-then-append steps: the first writer empties the file and the
                // second writes the kept lines.
                System.IO.StreamWriter WM2 = new System.IO.StreamWriter(myPath2, false, System.Text.Encoding.GetEncoding("shift_jis"));
                WM2.Write("");
                WM2.Close();
                System.IO.StreamWriter WM = new System.IO.StreamWriter(myPath2, true, System.Text.Encoding.GetEncoding("shift_jis"));
                foreach (string LS__ in buff2)
                {
                    WM.WriteLine(LS__);
                }
                WM.Close();


                string Textext_Nameq = Regex.Replace(list_name, Regex.Escape("____l_Image_l____"), "____l_Text_l____");
                string Gridext_Nameq = Regex.Replace(list_name, Regex.Escape("____l_Image_l____"), "____l_Grid_l____");
                string labelobjext_Nameq = Regex.Replace(list_name, Regex.Escape("____l_Image_l____"), "____l_Label_l____");
                // The tile panel and its text box and label are found through their markers. The
                // image is found by list_name itself, which already carries the Image marker.
                WrapPanel Gridobject = (WrapPanel)this.PresetGroup_Wrap.FindName(Gridext_Nameq);
                System.Windows.Controls.TextBox PRegionq = (System.Windows.Controls.TextBox)Gridobject.FindName(Textext_Nameq);
                Label labelobjectobjectq = (Label)Gridobject.FindName(labelobjext_Nameq);
                System.Windows.Controls.Image PRegionImageq = (System.Windows.Controls.Image)Gridobject.FindName(list_name);
                // The children are detached from the tile and the tile from PresetGroup_Wrap, then
                // all four names are released. A new preset with the same name can then register
                // them again.
                Gridobject.Children.Remove(PRegionq);
                Gridobject.Children.Remove(labelobjectobjectq);
                Gridobject.Children.Remove(PRegionImageq);
                PresetGroup_Wrap.Children.Remove(Gridobject);
                this.UnregisterName(PRegionImageq.Name);
                this.UnregisterName(labelobjectobjectq.Name);
                this.UnregisterName(PRegionq.Name);
                this.UnregisterName(Gridobject.Name);

                //文字列削除
                    Group_ListBox.Items.Remove(list_name__);
                // ItemCollection.Remove removes one matching entry per call, so the two calls
                // remove up to two copies of the name.
                Group_ListBox.Items.Remove(list_name__);

                // This confirmation comes only after the folder, the file line, the tile and the
                // list entry have all been removed.
                MessageBox.Show("" + list_name__ + "  を削除しました");
                    }
                    else if (result == MessageBoxResult.No)
                    {
                        // Choosing No changes nothing and only reports the cancellation.
                        MessageBox.Show("キャンセルします");
                    }
            
        }
    }
}
