/*
 * Filters, counts and configures the thumbnail item groups of a preset. Every control is found by
 * name: the preset name, then a "____l_X_l____" marker, then, for item controls, a 1-based index
 * up to the N held in the group's TPtext box. The two OptimizationLocalPreset methods copy a
 * loaded preset's stored settings into the shared editor controls and apply its layout. The text,
 * combo, rating and file-type handlers change each item grid's Visibility. Each of them then calls
 * SortChange_Btn_func, which recounts the visible items and restyles the group's counter button.
 * The rating and folder menu handlers find their group through InText.Text, which
 * SortCombo_RightBtnMenu_func fills when it builds the menu, so that method must run before them.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using Button = System.Windows.Controls.Button;
namespace Pix_Lunch
{
    public partial class MainWindow : Window
    {

        #region  [[LOAD LocalPreset Z-OP functions]]　Light / Heavery
        /// <summary>
        /// Copies the settings stored in the hidden controls of the group named by
        /// LoadPresetList.Text into the window-wide editor controls. Every looked-up control must
        /// exist, since a null lookup result is dereferenced at once. double.Parse and int.Parse
        /// throw on text that does not hold a number.
        /// </summary>
        public void OptimizationLocalPreset_Light()  //軽量

        {

            // All lookups below join the currently selected preset name with a fixed marker, so
            // LoadPresetList.Text must name a group already built in PictureWrap.
            string PR_name = $"{LoadPresetList.Text}" + "____l_GroupGrid_l____";
            WrapPanel PR_Group = (WrapPanel)PictureWrap.FindName(PR_name);

            string PRsub_name = $"{LoadPresetList.Text}" + "____l_TittleSubSub_l____";
            StackPanel PR_GUBsub = (StackPanel)PR_Group.FindName(PRsub_name);

            string PRsort_name = $"{LoadPresetList.Text}" + "____l_SortStack_l____";
            StackPanel PR_GUB1 = (StackPanel)PR_Group.FindName(PRsort_name);

            string PR_search = $"{LoadPresetList.Text}" + "____l_SearchTxt_l____";
            TextBox PR_SercatTxt = (TextBox)PR_GUBsub.FindName(PR_search);

            string PR_ext = $"{LoadPresetList.Text}" + "____l_DisSearchExt_l____";
            ComboBox PR_ExtCombo = (ComboBox)PR_GUBsub.FindName(PR_ext);

            string PR_loadingapp = $"{LoadPresetList.Text}" + "____l_LocalSoftSet_l____";
            ComboBox PR_SofthCombo = (ComboBox)PR_GUBsub.FindName(PR_loadingapp);

            string PR_FoldSet = $"{LoadPresetList.Text}" + "____l_DeepFolder_l____";
            TextBox PR_DeepFolderTxt = (TextBox)PR_GUBsub.FindName(PR_FoldSet);

            string PR_TrimPic = $"{LoadPresetList.Text}" + "____l_TrimPicture_l____";
            TextBox PRtrimtext = (TextBox)PR_GUBsub.FindName(PR_TrimPic);


            string PR_GUBsubsub = $"{LoadPresetList.Text}" + "____l_TittleSub_l____";
            StackPanel PR_GUB3 = (StackPanel)PR_Group.FindName(PR_GUBsubsub);

            string PR_Loader = $"{LoadPresetList.Text}" + "____l_tFpassT_l____";
            ComboBox PR_LoadManager = (ComboBox)PR_GUB3.FindName(PR_Loader);


            string PR_OpenFolder = $"{LoadPresetList.Text}" + "____l_tFoldT_l____";
            TextBox PR_FolderText = (TextBox)PR_GUB1.FindName(PR_OpenFolder);


            InFolderItem_Search.Text = PR_SercatTxt.Text;

            // The DeepFolder text holds the check states, the folder setting and the layout text.
            // For "TrueFalse  2  通常 1.5倍", "TrueFalse" drives both checkboxes, "2" goes to the
            // folder setting, "通常 1.5倍" goes to the layout box and 1.5 becomes the scale. A
            // layout text without its prefix, such as "1.5倍", gives the scale the same way.
            var depareg1 = new Regex("(^\\S*)", RegexOptions.IgnoreCase);
            // depre1 keeps the first whitespace-free token, captured before deptext is cut down.
            var depre1 = depareg1.Match(PR_DeepFolderTxt.Text);
            var deptext = PR_DeepFolderTxt.Text;

            // Each cut removes the leading token and then the whitespace after it, so the next
            // ^\S* match lands on the following token.
            deptext = Regex.Replace(deptext, "(^\\S*)", "");
            deptext = Regex.Replace(deptext, @"(^\s*)", "");
            var depre2 = depareg1.Match(deptext);

            SearchFolderSetteing_comboGL.Text = $"{depre2}";
            deptext = Regex.Replace(deptext, "(^\\S*)", "");
            deptext = Regex.Replace(deptext, @"(^\s*)", "");
            // Everything left after the second token, inner spaces included, is shown as the
            // layout text before the number is pulled out of it.
            LayoutScaleEdit_txt.Text = deptext;
            // This strips the prefix word only when whitespace follows it. The \D*$ step then
            // stops at the last digit, so an inner decimal point survives: "1.5倍" loses only its
            // suffix and becomes "1.5".
            deptext = Regex.Replace(deptext, "(^\\S*\\s+)", "");
            deptext = Regex.Replace(deptext, @"(^\s*)", "");
            deptext = Regex.Replace(deptext, @"(\D*$)", "");
            var layoutScale = double.Parse(deptext);

            var preframe = $"{depre1}";
            // StartsWith and EndsWith read the same token from both ends, so a lone "True" checks
            // both boxes. A token that starts or ends with neither word leaves that checkbox as it
            // was.
            if (preframe.StartsWith("True")) { AutoTextInput_check.IsChecked = true; }
            else if (preframe.StartsWith("False")) { AutoTextInput_check.IsChecked = false; }

            if (preframe.EndsWith("True")) { AutoSpaceTextAdd_check.IsChecked = true; }
            else if (preframe.EndsWith("False")) { AutoSpaceTextAdd_check.IsChecked = false; }

            LPpicture_Scale_Slider.Value = layoutScale;


            var depareg2 = new Regex("(^\\S*)", RegexOptions.IgnoreCase);
            // The trim text has the same shape. For a text such as "pos 85", the first token "pos"
            // goes to the thumbnail position combo and the remainder "85" becomes the JPEG
            // quality.
            var depre3 = depareg2.Match(PRtrimtext.Text);
            var deptext1 = PRtrimtext.Text;

            deptext1 = Regex.Replace(deptext1, "(^\\S*)","");
            deptext1 = Regex.Replace(deptext1, @"(^\s*)", "");
            CreateThumb_PosSet_comboGL.Text = $"{depre3}";

            JpgRenderQset_txt.Text = deptext1;

            // The whole remainder is parsed, with no trailing-text strip as for the layout scale,
            // so any text after the number makes double.Parse throw.
            var jpgQuality = double.Parse(deptext1);
            JpgRenderQset.Value = jpgQuality;




            //localsoft

            string[] itemString1 = PR_SofthCombo.Items.Cast<string>().ToArray();

            // i counts from 1, so only the first three stored program entries reach the three text
            // boxes. Further items are skipped, and with fewer items the remaining boxes keep
            // their earlier text.
            int i = 1;
            foreach (string item in itemString1)
            {
                if (i == 1)
                {
                    LocalOpenSoftSet_Txt1.Text = item;
                }
                else if (i == 2)
                {
                    LocalOpenSoftSet_Txt2.Text = item;
                }
                else if (i == 3)
                {
                    LocalOpenSoftSet_Txt3.Text = item;
                }


                i = i + 1;

            }
            // After copying, the preset's own combo is reset to its first entry.
            PR_SofthCombo.SelectedIndex = 0;


            string[] itemString2 = PR_ExtCombo.Items.Cast<string>().ToArray();

            // The list is cleared before refilling so that entries from a previously loaded preset
            // do not stay mixed in. The same clear-then-copy pattern follows for the load path
            // combo.
            UnLoadExtensionSet_List.Items.Clear();


            foreach (string item in itemString2)
            {

                UnLoadExtensionSet_List.Items.Add(item);


            }
            UnLoadExtensionSet_List.SelectedIndex = 0;

            LoadingPassList_Combo.Items.Clear();
            string[] itemString3 = PR_LoadManager.Items.Cast<string>().ToArray();

            foreach (string item in itemString3)
            {
                LoadingPassList_Combo.Items.Add(item);
            }
            LoadingPassList_Combo.SelectedIndex = 0;

            //グループ数の選択肢はこのプリセットのグループ総数(1～N)
            PluMinCombo.Items.Clear();
            // The group total comes from the GTPtext box, which is separate from the item count
            // kept in TPtext.
            TextBox PR_GroupTotal = (TextBox)PR_Group.FindName($"{LoadPresetList.Text}" + "____l_GTPtext_l____");
            // The bound is parsed again on every pass. A total of 3 gives the entries 1, 2 and 3,
            // and a total of 0 leaves the combo empty.
            for (int GroupNum = 1; GroupNum <= int.Parse(PR_GroupTotal.Text); GroupNum++)
            {
                PluMinCombo.Items.Add(GroupNum);
            }
            PluMinCombo.Text = "1";

            // The mode text is set before AddFolderMode_AutoSetting_func runs, so that call sees
            // this preset's mode.
            AddFolderMode_Combo.Text = PR_FolderText.Text;
            AddFolderMode_AutoSetting_func();
        }

        /// <summary>
        /// Runs the layout editor in its "Loading" mode. When the toggle button still shows the
        /// standard-layout caption, it switches the caption to thumbnail-only and applies that
        /// layout, so the button text serves as the layout state.
        /// </summary>
        public void OptimizationLocalPreset_Heavery()
        {
            string reload = "Loading";
            // LocalPreset_LayoutEdit_func takes its mode by ref, so the literal is first held in a
            // local.
            LocalPreset_LayoutEdit_func(ref reload);
            if ($"{Thumb_OnlyOrAll_ChangeLayout.Content}" == "標準レイアウト")
            {
                Thumb_OnlyOrAll_ChangeLayout.Content = "サムネのみ表示";
                LPitem_All_ImageOnlyLayout();
            }
        }
        /// <summary>
        /// Rebuilds the preset's path list box from its Pass text boxes in item order 1..N. N is
        /// read from the TPtext box inside the title stack.
        /// </summary>
        public void OptimizeLocalPathListBox_Func()
        {


            string PR_name = $"{LoadPresetList.Text}" + "____l_GroupGrid_l____";
            WrapPanel PR_Group = (WrapPanel)PictureWrap.FindName(PR_name);

            string PR_name1 = $"{LoadPresetList.Text}" + "____l_ListPass_l____";
            ListBox PR_ItemList = (ListBox)PictureWrap.FindName(PR_name1);
            // The list is cleared first so that repeated calls do not add the paths twice.
            PR_ItemList.Items.Clear();

            string PRsort_name = $"{LoadPresetList.Text}" + "____l_TittleStack_l____";
            StackPanel PR_GUB1 = (StackPanel)PR_Group.FindName(PRsort_name);


            string PRsort_name_T = $"{LoadPresetList.Text}" + "____l_TPtext_l____";
            TextBox PR_GUB2 = (TextBox)PR_GUB1.FindName(PRsort_name_T);

            var value = int.Parse(PR_GUB2.Text);
            int gridsU = 1;
            // c never changes, so the loop ends only because value drops by one each pass. That
            // gives N passes while gridsU walks up from 1, keeping the list order equal to the
            // item numbers.
            for (int c = 0; c < value;)
            {


                string PRButtonIndex_name = $"{LoadPresetList.Text}" + "____l_Pass_l____" + gridsU;
                TextBox PR_Pass = (TextBox)PictureWrap.FindName(PRButtonIndex_name);

                PR_ItemList.Items.Add(PR_Pass.Text);
                gridsU = gridsU + 1;
                value = value - 1;



            }

        }
        #endregion

        #region [[LOAD GRID-function]]
        #region [[SORT f_func]]
        //SortButtonScript/
        private void SortTxt_CommonScript_func(ref string LPname)
        {
            // Filters the items of preset LPname by testing a regular expression against each
            // item's Pass text, changing only each item grid's Visibility. Plain mode uses the
            // sort text as a single pattern. Text starting with "@@" is split into several
            // patterns, and an item stays visible if any one of them matches.
            Regex FindMetaStr = new Regex("(^\\S*)", RegexOptions.IgnoreCase);


            string PR_name = $"{LPname}" + "____l_GroupGrid_l____";
            WrapPanel PR_Group = (WrapPanel)PictureWrap.FindName(PR_name);

            string gridPrefix = $"{LPname}" + "____l_Grid_l____";  // Item_AllItem_Grid_LOAD
            string passPrefix = $"{LPname}" + "____l_Pass_l____"; //パスを保持して置いたTextBox
            string Sindex = $"{LPname}" + "____l_TPtext_l____";


            TextBox TXT_Searh_Index = (TextBox)PR_Group.FindName(Sindex);


            TextBox Sroto_TxtGird = (TextBox)PR_Group.FindName($"{LPname}" + "____l_SortTxt_l____");
            // Half-width and full-width spaces are both removed and written back into the box. A
            // pattern therefore never holds a space, and the whitespace used to split tokens below
            // comes only from the "@@" markers.
            Sroto_TxtGird.Text = Regex.Replace(Sroto_TxtGird.Text, " ", "");
            Sroto_TxtGird.Text = Regex.Replace(Sroto_TxtGird.Text, "　", "");



            List<string> scriptitemneo = new List<string>();
            List<string> addItemA = new List<string>();
            bool orMode = false;



            if (Sroto_TxtGird.Text.StartsWith("@@"))
            {

                scriptitemneo.Clear();
                // Each "@@" becomes two spaces, and the loop peels off one token per pass:
                // "@@jpg@@png" becomes "  jpg  png" and yields "jpg" and "png". A trailing "@@"
                // leaves whitespace that yields an extra empty token, and an empty pattern matches
                // every path.
                var SortTextGrid_ = Regex.Replace(Sroto_TxtGird.Text, "@@", "  ");
                for (; SortTextGrid_ != ""; SortTextGrid_ = Regex.Replace(SortTextGrid_, "(^\\S*)", ""))
                {

                    SortTextGrid_ = Regex.Replace(SortTextGrid_, @"(^\s*)", "");
                    Match FindMeta_Grid = FindMetaStr.Match(SortTextGrid_);
                    scriptitemneo.Add($"{FindMeta_Grid}");




                }
                orMode = true;

            }
            else if (!Sroto_TxtGird.Text.StartsWith("@@"))
            {
                orMode = false;

            }

            string FabRegTxt;
            int TextGrid;
            #region #TxtScreenfuncトリガー文章処理1
            try
            {
                if (orMode == false)
                {
                    // Items are walked from N down to 1. The loop variable c stays 0, and TextGrid
                    // itself is the counter.
                    TextGrid = int.Parse(TXT_Searh_Index.Text);
                    Match FindMeta_Grid2 = FindMetaStr.Match(Sroto_TxtGird.Text);
                    FabRegTxt = $"{FindMeta_Grid2}";


                    for (int c = 0; c < TextGrid;)
                    {


                        // Item k must have both a Grid and a Pass control named with the same
                        // number k.
                        WrapPanel item_name_Grid = (WrapPanel)PR_Group.FindName($"{gridPrefix}" + $"{TextGrid}");
                        TextBox item_name_Pass = (TextBox)PR_Group.FindName($"{passPrefix}" + $"{TextGrid}");

                        // The pattern is built without options, so matching is case-sensitive. An
                        // invalid pattern throws here and lands in the catch below.
                        Regex FindMeta_Grid = new Regex((FabRegTxt));


                        if (FindMeta_Grid.IsMatch(item_name_Pass.Text))
                        {

                            item_name_Grid.Visibility = Visibility.Visible;

                        }
                        else
                        {
                            item_name_Grid.Visibility = Visibility.Collapsed;

                        }
                        TextGrid = TextGrid - 1;





                    }
                }
                else if (orMode == true)
                {


                    // OR mode first collapses every item, so that afterwards only items matched by
                    // some pattern are shown.
                    TextGrid = int.Parse(TXT_Searh_Index.Text);

                    for (int c = 0; c < TextGrid;)
                    {
                        WrapPanel item_name_Grid = (WrapPanel)PR_Group.FindName($"{gridPrefix}" + $"{TextGrid}");

                        item_name_Grid.Visibility = Visibility.Collapsed;

                        TextGrid = TextGrid - 1;


                    }

                    foreach (var itemswap in scriptitemneo)
                    {
                        // For each pattern, the numbers of the items whose paths match are
                        // collected as strings. An item matched by two patterns is added twice,
                        // which only repeats the same Visible assignment later.
                        TextGrid = int.Parse(TXT_Searh_Index.Text);

                        FabRegTxt = itemswap;

                        for (int c = 0; c < TextGrid;)
                        {

                            WrapPanel item_name_Grid = (WrapPanel)PR_Group.FindName($"{gridPrefix}" + $"{TextGrid}");
                            TextBox item_name_Pass = (TextBox)PR_Group.FindName($"{passPrefix}" + $"{TextGrid}");

                            Regex FindMeta_Grid = new Regex((FabRegTxt));

                            if (FindMeta_Grid.IsMatch(item_name_Pass.Text))
                            {

                                addItemA.Add($"{TextGrid}");



                            }

                            TextGrid = TextGrid - 1;

                        }
                    }


                    // Shows each item whose number appears in addItemA. With patterns "jpg" and
                    // "png" and paths 1 a.jpg, 2 b.txt and 3 c.png, addItemA is ["1","3"], so
                    // items 1 and 3 become visible and item 2 stays collapsed.
                    TextGrid = int.Parse(TXT_Searh_Index.Text);
                    for (int c = 0; c < TextGrid;)
                    {
                        foreach (var matchedIndexText in addItemA)
                        {
                            int matchedIndex = int.Parse(matchedIndexText);
                            WrapPanel item_name_Grid = (WrapPanel)PR_Group.FindName($"{gridPrefix}" + $"{TextGrid}");
                            TextBox item_name_Pass = (TextBox)PR_Group.FindName($"{passPrefix}" + $"{TextGrid}");

                            if (matchedIndex == TextGrid)
                            {
                                item_name_Grid.Visibility = Visibility.Visible;

                            }
                            else { }

                        }
                        TextGrid = TextGrid - 1;

                    }

                }
            }
            #endregion
            #region #meta文字トリガー
            catch
            {
                // The bare catch takes any exception from the try block, not only a bad pattern.
                // It logs the message at the top of the log list, clears the sort text and calls
                // DoEvents. Items already changed before the exception keep their new visibility.
                PlayLogIndex_List.Items.Insert(0, "メタ文字は使用出来ません");
                Sroto_TxtGird.Text = "";
                DoEvents();
            }
            #endregion


        }
        /// <summary>
        /// Handler for a sort text box. It strips the SortTxt marker from the sender's name to get
        /// the preset name, then filters before recounting so that the counter reflects the new
        /// visibility.
        /// </summary>
        private void SortTxt_KeyDown_func(object sender, RoutedEventArgs e)
        {
            var thisButton = (TextBox)sender;

            // その名前をnameに取得します。
            var name = thisButton.Name;
            var name2 = Regex.Replace(name, "____l_SortTxt_l____", "");

            SortTxt_CommonScript_func(ref name2);
            SortChange_Btn_func(ref name2);

        }
        /// <summary>
        /// Advances the group's sort combo to its next entry, wrapping from the last entry to index
        /// 0: with 3 entries and index 2 selected, it goes to 0. The full combo name is passed on,
        /// rather than the preset name, because SortChangeCombo_Commonfunc derives the other names
        /// from it.
        /// </summary>
        private void SortCombo1DownMove_func(object sender, RoutedEventArgs e)
        {
            var thisButton = (Button)sender;

            // その名前をnameに取得します。
            var name = thisButton.Name;
            var name2 = Regex.Replace(name, "____l_SortShowBtn_l____", "");

            string PR_name = $"{name2}" + "____l_GroupGrid_l____";
            WrapPanel PR_Group = (WrapPanel)PictureWrap.FindName(PR_name);

            string PRsort_name = $"{name2}" + "____l_SortStack_l____";
            StackPanel PR_GUB1 = (StackPanel)PR_Group.FindName(PRsort_name);

            string PR_jump_btnN_combo1 = $"{name2}" + "____l_SortCombo_l____";
            ComboBox Search_SetbtnsB_Combo1 = (ComboBox)PR_GUB1.FindName(PR_jump_btnN_combo1);

            var itemCount = Search_SetbtnsB_Combo1.Items.Count;

            var selectedIndex = Search_SetbtnsB_Combo1.SelectedIndex;
            if (itemCount - 1 == selectedIndex) { Search_SetbtnsB_Combo1.SelectedIndex = 0; }

            else { Search_SetbtnsB_Combo1.SelectedIndex = selectedIndex + 1; }


            string comboname = $"{PR_jump_btnN_combo1}";




            SortChangeCombo_Commonfunc(ref comboname);



        }
        /// <summary>
        /// Builds a fresh context menu for the right-clicked sort combo on every call and stores
        /// the preset name in InText.Text. The rating and folder handlers wired here read that box
        /// to find their group.
        /// </summary>
        private void SortCombo_RightBtnMenu_func(object sender, RoutedEventArgs e)
        {
            var thisButton = (ComboBox)sender;
            string name = (thisButton).Name;
            // The combo is looked up again by its name in PictureWrap, and the menu is attached to
            // that result.
            var passcombo = (ComboBox)PictureWrap.FindName(name);

            var indexA = Regex.Replace((name), "____l_SortCombo_l____", "");
            InText.Text = indexA;



            ContextMenu menu2A1 = new ContextMenu();
            passcombo.ContextMenu = menu2A1;

            MenuItem adA1A1 = new MenuItem();
            // Through their click handlers, the rating entries pass 6, 5, 4, 3 and 7 (PicUp) to
            // SortFab_Btn_CommonFunc.
            adA1A1.Header = "評価「一番好きっ！！」のみ表示";
            menu2A1.Items.Add(adA1A1);
            adA1A1.Click += SortFab_6_Btn_Click;

            MenuItem adA1A2 = new MenuItem();
            adA1A2.Header = "評価「超好き！！」以上の表示";
            menu2A1.Items.Add(adA1A2);
            adA1A2.Click += SortFab_5_Btn_Click;

            MenuItem adA2A2 = new MenuItem();
            adA2A2.Header = "評価「好き！」以上の表示";
            menu2A1.Items.Add(adA2A2);

            adA2A2.Click += SortFab_4_Btn_Click;

            MenuItem adA3A3 = new MenuItem();
            adA3A3.Header = "評価「まあ好き」以上の表示";
            menu2A1.Items.Add(adA3A3);
            adA3A3.Click += SortFab_3_Btn_Click;

            MenuItem adA4A4 = new MenuItem();
            adA4A4.Header = "評価「PicUp!」のみ表示";
            menu2A1.Items.Add(adA4A4);

            adA4A4.Click += SortFab_7_Btn_Click;


            MenuItem adB1A1 = new MenuItem();
            adB1A1.Header = "FileType「フォルダ」のみ表示";
            menu2A1.Items.Add(adB1A1);
            adB1A1.Click += SeartType_1_Folder_Click;

            string PR_name = $"{LoadPresetList.Text}" + "____l_GroupGrid_l____";
            WrapPanel PR_Group = (WrapPanel)PictureWrap.FindName(PR_name);

            string PRsort_name = $"{LoadPresetList.Text}" + "____l_SortStack_l____";
            StackPanel PR_GUB1 = (StackPanel)PR_Group.FindName(PRsort_name);

            string PR_jump_btnN_combo1 = $"{LoadPresetList.Text}" + "____l_SortCombo_l____";
            ComboBox Search_SetbtnsB_Combo1 = (ComboBox)PR_GUB1.FindName(PR_jump_btnN_combo1);


        }
        /// <summary>
        /// Shows or hides items by the rating number held in each item's check box Content, for the
        /// preset named in InText.Text.
        /// </summary>
        public void SortFab_Btn_CommonFunc(ref int FabTypeNum)
        {

            Regex FindMetaStr = new Regex("(\\S*$)", RegexOptions.IgnoreCase);
            var name = InText.Text;




            string PR_name = $"{name}" + "____l_GroupGrid_l____";
            WrapPanel PR_Group = (WrapPanel)PictureWrap.FindName(PR_name);

            string PRsort_name = $"{name}" + "____l_SortStack_l____";
            StackPanel PR_GUB1 = (StackPanel)PR_Group.FindName(PRsort_name);

            string PR_jump_btnsvC = $"{name}" + "____l_SortCombo_l____";
            ComboBox RB_FabEffectCombo = (ComboBox)PR_GUB1.FindName(PR_jump_btnsvC);

            string PR_jump_btns_sortTxt = $"{name}" + "____l_SortTxt_l____";
            TextBox Search_SetbtnsA = (TextBox)PR_Group.FindName(PR_jump_btns_sortTxt);

            string PR_jump_btns_sortIndexTxt = $"{name}" + "____l_SortIndexTxt_l____";
            TextBox Search_SetbtnsC = (TextBox)PR_Group.FindName(PR_jump_btns_sortIndexTxt);

            string itemCountName = $"{name}" + "____l_TPtext_l____";
            TextBox itemCountTxt = (TextBox)PR_Group.FindName(itemCountName);

            var value = int.Parse(itemCountTxt.Text);
            for (int c = 0; c < value;)
            {


                string PRButtonIndex_name = $"{name}" + "____l_Grid_l____" + value;
                WrapPanel P_BtnN = (WrapPanel)PR_Group.FindName(PRButtonIndex_name);

                string P_BtnItemTag_name = $"{name}" + "____l_Check_l____" + value;
                CheckBox P_BtnIndex = (CheckBox)P_BtnN.FindName(P_BtnItemTag_name);
                string P_BtnItemNo = $"{P_BtnIndex.Content}";

                // The rating is the second-to-last token of the Content. For "name 5 x", the last
                // token "x" and the space before it are removed, leaving "name 5", whose last
                // token 5 is parsed. Content without a number in that place makes int.Parse throw.
                P_BtnItemNo = Regex.Replace(P_BtnItemNo, "(\\S*$)", "");
                P_BtnItemNo = Regex.Replace(P_BtnItemNo, "(\\s*$)", "");
                Match Cp_twobtnsFabNumCheck = FindMetaStr.Match(P_BtnItemNo);
                var FabTwo = int.Parse($"{Cp_twobtnsFabNumCheck}");
                // Rating 7 is handled apart. Filter 7 shows only items rated 7, while every other
                // filter hides rating 7 and shows ratings at or above the filter, so filter 4
                // shows 4, 5 and 6 and hides 3 and 7.
                if (FabTypeNum == 7)//PICUP
                {
                    if (FabTwo == 7)
                    { P_BtnN.Visibility = Visibility.Visible; }
                    else
                    { P_BtnN.Visibility = Visibility.Collapsed; }

                }
                else
                {
                    if (FabTwo == 7)
                    { P_BtnN.Visibility = Visibility.Collapsed; }
                    else if (FabTwo >= FabTypeNum)
                    { P_BtnN.Visibility = Visibility.Visible; }
                    else { P_BtnN.Visibility = Visibility.Collapsed; }
                }




                value = value - 1;

            }
            // The filter's label is written into the SortTxt and SortIndexTxt boxes. A value
            // outside 3 to 7 still changes visibility but leaves both labels as they were.
            // SortTxt_CommonScript_func reads the SortTxt box as its pattern the next time it
            // runs.
            if (FabTypeNum == 7)
            {
                Search_SetbtnsA.Text = "「PicUp!」のみ表示";
                Search_SetbtnsC.Text = "LPアイテム評価別検索";
            }

            else if (FabTypeNum == 6)
            {
                Search_SetbtnsA.Text = "「一番好きっ！！」のみ表示";
                Search_SetbtnsC.Text = "LPアイテム評価別検索";
            }
            else if (FabTypeNum == 5)
            {
                Search_SetbtnsA.Text = "「超好きっ！！」以上を表示";
                Search_SetbtnsC.Text = "LPアイテム評価別検索";
            }
            else if (FabTypeNum == 4)
            {
                Search_SetbtnsA.Text = "「好き！」以上を表示";
                Search_SetbtnsC.Text = "LPアイテム評価別検索";

            }
            else if (FabTypeNum == 3)
            {
                Search_SetbtnsA.Text = "「まあ好き」以上を表示";
                Search_SetbtnsC.Text = "LPアイテム評価別検索";
            }


            // The recount runs after every item's visibility has been set.
            SortChange_Btn_func(ref name);

        }
        private void SortFab_6_Btn_Click(object sender, RoutedEventArgs e)
        {
            int FabTag = 6;

            SortFab_Btn_CommonFunc(ref FabTag);
        }
        private void SortFab_5_Btn_Click(object sender, RoutedEventArgs e)
        {
            int FabTag = 5;

            SortFab_Btn_CommonFunc(ref FabTag);
        }
        private void SortFab_4_Btn_Click(object sender, RoutedEventArgs e)
        {
            int FabTag = 4;

            SortFab_Btn_CommonFunc(ref FabTag);
        }
        private void SortFab_3_Btn_Click(object sender, RoutedEventArgs e)
        {
            int FabTag = 3;

            SortFab_Btn_CommonFunc(ref FabTag);
        }
        private void SortFab_7_Btn_Click(object sender, RoutedEventArgs e)
        {
            int FabTag = 7;

            SortFab_Btn_CommonFunc(ref FabTag);
        }
        /// <summary>
        /// Filters the preset named in InText.Text by file type, and only "Folder" is handled:
        /// items whose Pass text is an existing directory are shown. Any other value leaves every
        /// item's visibility and both labels unchanged, but the counter is still refreshed.
        /// </summary>
        public void SearchFileType_Btn_CommonFunc(ref string FileType)
        {
            var name = InText.Text;




            string PR_name = $"{name}" + "____l_GroupGrid_l____";
            WrapPanel PR_Group = (WrapPanel)PictureWrap.FindName(PR_name);

            string PRsort_name = $"{name}" + "____l_SortStack_l____";
            StackPanel PR_GUB1 = (StackPanel)PR_Group.FindName(PRsort_name);

            string PR_jump_btnsvC = $"{name}" + "____l_SortCombo_l____";
            ComboBox RB_FabEffectCombo = (ComboBox)PR_GUB1.FindName(PR_jump_btnsvC);

            string PR_jump_btns_sortTxt = $"{name}" + "____l_SortTxt_l____";
            TextBox Search_SetbtnsA = (TextBox)PR_Group.FindName(PR_jump_btns_sortTxt);

            string PR_jump_btns_sortIndexTxt = $"{name}" + "____l_SortIndexTxt_l____";
            TextBox Search_SetbtnsC = (TextBox)PR_Group.FindName(PR_jump_btns_sortIndexTxt);

            string itemCountName = $"{name}" + "____l_TPtext_l____";
            TextBox itemCountTxt = (TextBox)PR_Group.FindName(itemCountName);

            var value = int.Parse(itemCountTxt.Text);
            for (int c = 0; c < value;)
            {


                string PRButtonIndex_name = $"{name}" + "____l_Grid_l____" + value;
                WrapPanel P_BtnN = (WrapPanel)PR_Group.FindName(PRButtonIndex_name);

                string P_BtnItemTag_name = $"{name}" + "____l_Pass_l____" + value;
                TextBox P_BtnIndex = (TextBox)P_BtnN.FindName(P_BtnItemTag_name);
                string P_BtnItemExt = Path.GetExtension(P_BtnIndex.Text);

                if (FileType == "Folder")
                {
                    // Directory.Exists returns false instead of throwing for a missing or
                    // inaccessible path, so such items are collapsed.
                    var seaerFile = Directory.Exists(P_BtnIndex.Text);



                    if (seaerFile == true)
                    { P_BtnN.Visibility = Visibility.Visible; }
                    else if (seaerFile == false)
                    { P_BtnN.Visibility = Visibility.Collapsed; }
                }







                value = value - 1;


            }

            if (FileType == "Folder")
            {
                Search_SetbtnsA.Text = "フォルダのみ表示";
                Search_SetbtnsC.Text = "ファイル種類別検索";

            }

            SortChange_Btn_func(ref name);

        }
        private void SeartType_1_Folder_Click(object sender, RoutedEventArgs e)
        {
            string ThisFile = "Folder";


            SearchFileType_Btn_CommonFunc(ref ThisFile);
        }
        #endregion
        #region [[SORT_Index_Listhide按ボタンココカラ Hide/Show]]
        /// <summary>
        /// Toggles the header panels of one group. When the TittleSub panel is not visible, the
        /// title, sub, subsub and tag panels are shown and the title stack is widened; otherwise
        /// they are collapsed and the title stack width is set to 0. The sort stack gets width 4096
        /// in both cases.
        /// </summary>
        private void HideIndex_func(object sender, EventArgs e)
        {
            var thisButton = (Button)sender;

            // その名前をnameに取得します。
            var name = thisButton.Name;

            var GroupGrid_Name = Regex.Replace(name, "____l_ButtonHandS_l____", "____l_GroupGrid_l____");
            WrapPanel root_GroupGrid = (WrapPanel)PresetGroup_Wrap.FindName(GroupGrid_Name);

            var SortStack_Name = Regex.Replace(name, "____l_ButtonHandS_l____", "____l_SortStack_l____");
            StackPanel root_SortStack = (StackPanel)root_GroupGrid.FindName(SortStack_Name);

            var tittlestack_Name = Regex.Replace(name, "____l_ButtonHandS_l____", "____l_TittleStack_l____");
            StackPanel root_tittlestack = (StackPanel)root_GroupGrid.FindName(tittlestack_Name);

            var link_Name = Regex.Replace(name, "____l_ButtonHandS_l____", "____l_TittleSub_l____");
            StackPanel root_TittleSub = (StackPanel)root_GroupGrid.FindName(link_Name);

            var subsub_Name = Regex.Replace(name, "____l_ButtonHandS_l____", "____l_TittleSubSub_l____");
            StackPanel root_SubSub = (StackPanel)root_GroupGrid.FindName(subsub_Name);

            var tag_Name = Regex.Replace(name, "____l_ButtonHandS_l____", "____l_TagGroup_l____");
            StackPanel root_tag_name = (StackPanel)root_GroupGrid.FindName(tag_Name);
            // IsVisible is the rendered state, which is also false while an ancestor is hidden, so
            // in that case this call takes the expand branch.
            var check = root_TittleSub.IsVisible;


            if (check == false)
            {
                root_SortStack.Width = 4096;
                root_tittlestack.Width = 4096;
                root_tittlestack.Visibility = Visibility.Visible;
                root_TittleSub.Visibility = Visibility.Visible;
                root_SubSub.Visibility = Visibility.Visible;
                root_tag_name.Visibility = Visibility.Visible;

            }
            else if (check == true)
            {
                root_SortStack.Width = 4096;
                root_tittlestack.Width = 0;
                root_tittlestack.Visibility = Visibility.Collapsed;
                root_TittleSub.Visibility = Visibility.Collapsed;
                root_SubSub.Visibility = Visibility.Collapsed;
                root_tag_name.Visibility = Visibility.Collapsed;
            }


        }
        #endregion
        #region [[SORT_btn R ココカラ]]
        /// <summary>
        /// Recounts the visible item grids of preset LPname and restyles its SortShowBtn. With 10
        /// items and 4 visible, it reads "検索表示4/10" in bold white on black; with all 10 visible, it
        /// reads "全表示10/10" in regular black on gainsboro.
        /// </summary>
        private void SortChange_Btn_func(ref string LPname)
        {
            //PresetGroup LPNAM名からから始める
            string PR_name = $"{LPname}" + "____l_GroupGrid_l____";
            WrapPanel PR_Group = (WrapPanel)PresetGroup_Wrap.FindName(PR_name);

            string PRIndex = $"{LPname}" + "____l_TPtext_l____";
            TextBox TXT_Group_Index = (TextBox)PR_Group.FindName(PRIndex);


            string SbtnN_Name = $"{LPname}" + "____l_SortShowBtn_l____";
            Button SbtnN = (Button)PR_Group.FindName(SbtnN_Name);

            var indexer = int.Parse(TXT_Group_Index.Text);
            int indexCount = 0;


            for (int c = 0; c < indexer;)
            {
                //ItemGridつまりサムネのGridを捕まえる
                string SearchItemName = $"{LPname}" + "____l_Grid_l____" + indexer;
                WrapPanel ItemGrid = (WrapPanel)PR_Group.FindName(SearchItemName);	//SortIndex操作時に登場中のアイテム数を取得するため


                // The grid's own Visibility property is checked rather than IsVisible, so items
                // inside a collapsed ancestor still count as shown.
                var itemVisibility = ItemGrid.Visibility;
                if (itemVisibility == Visibility.Visible)
                {
                    indexCount = indexCount + 1;
                }

                else { }

                indexer = indexer - 1;
            }
            // The count is compared with the box text as a string, so the all-shown style appears
            // only when that text reads exactly like the count.
            if (TXT_Group_Index.Text == $"{indexCount}")
            {
                SbtnN.Content = $"全表示{indexCount}/{TXT_Group_Index.Text}";
                SbtnN.Foreground = System.Windows.Media.Brushes.Black;
                SbtnN.Background = System.Windows.Media.Brushes.Gainsboro;
                SbtnN.FontWeight = FontWeights.Regular;
            }
            else
            {
                SbtnN.Content = $"検索表示{indexCount}/{TXT_Group_Index.Text}";
                SbtnN.Foreground = System.Windows.Media.Brushes.White;
                SbtnN.Background = System.Windows.Media.Brushes.Black;
                SbtnN.FontWeight = FontWeights.UltraBold;
            }
        }
        /// <summary>
        /// Turns the selected sort combo entry into a filter and then runs the filter and the
        /// counter. The entry's first token goes to the SortTxt box as the pattern. The rest, with
        /// "//" and leading whitespace removed, goes to the SortIndexTxt box as its label.
        /// </summary>
        private void SortChangeCombo_Commonfunc(ref string ThisBtn)
        {

            var name = Regex.Replace(ThisBtn, "____l_SortCombo_l____", "");


            var name6 = Regex.Replace(ThisBtn, "____l_SortCombo_l____", "____l_GroupGrid_l____");
            WrapPanel SortLoadCombo_Loadings_KeyDown_Group = (WrapPanel)PresetGroup_Wrap.FindName(name6);

            var SortLoadCombo_Loadings_Indextxt_name = Regex.Replace(ThisBtn, "____l_SortCombo_l____", "____l_TPtext_l____");
            TextBox SortChangeCombo_Index = (TextBox)SortLoadCombo_Loadings_KeyDown_Group.FindName(SortLoadCombo_Loadings_Indextxt_name);

            ComboBox SortCombo_KeyDown_Combo = (ComboBox)SortLoadCombo_Loadings_KeyDown_Group.FindName(ThisBtn);
            Regex FindMetaStr = new Regex("(^\\S*)", RegexOptions.IgnoreCase);

            var gs1 = SortCombo_KeyDown_Combo.Text;
            Match matchinfo = FindMetaStr.Match(gs1);
            // For "jpg // JPEG only": the first token "jpg" is taken, and the remainder goes " //
            // JPEG only", then "// JPEG only", then " JPEG only", then "JPEG only". Every "//" is
            // removed, not only the first.
            gs1 = Regex.Replace(gs1, "(^\\S*)", "");
            gs1 = Regex.Replace(gs1, "(^\\s*)", "");

            gs1 = Regex.Replace(gs1, "//", "");
            gs1 = Regex.Replace(gs1, "(^\\s*)", "");

            string gs1index = Regex.Replace(ThisBtn, "____l_SortCombo_l____", "____l_SortTxt_l____");

            TextBox sortTxtBox = (TextBox)SortLoadCombo_Loadings_KeyDown_Group.FindName(gs1index);
            TextBox sortIndexTxtBox = (TextBox)SortLoadCombo_Loadings_KeyDown_Group.FindName(Regex.Replace(ThisBtn, "____l_SortCombo_l____", "____l_SortIndexTxt_l____"));
            sortTxtBox.Text = $"{matchinfo}";
            sortIndexTxtBox.Text = gs1;
            // While a search result is shown, BurGerCheck_Btn is disabled and ALLEditCheck_Btn is
            // relabelled. SortShowBtn_Click_func restores both.
            BurGerCheck_Btn.IsEnabled = false;
            ALLEditCheck_Btn.Content = "表示アイテム赤チェック";





            SortTxt_CommonScript_func(ref name);
            SortChange_Btn_func(ref name);
        }
        /// <summary>
        /// Combo handler that passes its own name on. The name must end in the SortCombo marker for
        /// the other names to be derived from it.
        /// </summary>
        private void SortChangeCombo_func(object sender, EventArgs e)
        {
            var SortCombo_KeyDown_Combo = (ComboBox)sender;

            // その名前をnameに取得します。
            var ThisBtn = SortCombo_KeyDown_Combo.Name;

            SortChangeCombo_Commonfunc(ref ThisBtn);

        }
        /// <summary>
        /// Show-all handler. It makes every item grid of the group visible, recounts so the button
        /// takes the all-shown style, and restores the two buttons changed by
        /// SortChangeCombo_Commonfunc. The sort text boxes keep their contents.
        /// </summary>
        private void SortShowBtn_Click_func(object sender, EventArgs e)
        {
            var thisButton = (Button)sender;

            // その名前をnameに取得します。
            var name = thisButton.Name;
            var name2 = Regex.Replace(name, "____l_SortShowBtn_l____", "");

            var name2G = Regex.Replace(name, "____l_SortShowBtn_l____", "____l_Grid_l____");
            var name2P = Regex.Replace(name, "____l_SortShowBtn_l____", "____l_Pass_l____");


            var name6 = Regex.Replace(name, "____l_SortShowBtn_l____", "____l_GroupGrid_l____");
            WrapPanel FabBtn2_Group = (WrapPanel)PresetGroup_Wrap.FindName(name6);

            var name12 = Regex.Replace(name, "____l_SortShowBtn_l____", "____l_TPtext_l____");
            TextBox SortShowBtn_IndexTxt = (TextBox)FabBtn2_Group.FindName(name12);

            var valueSortBtn = int.Parse(SortShowBtn_IndexTxt.Text);

            // The same countdown pattern: c stays 0, and valueSortBtn walks from N down to 1.
            for (int c = 0; c < valueSortBtn;)
            {

                WrapPanel indexgetxParser_G = (WrapPanel)FabBtn2_Group.FindName($"{name2G}" + $"{valueSortBtn}");
                TextBox indexgetxParser_P = (TextBox)FabBtn2_Group.FindName($"{name2P}" + $"{valueSortBtn}");

                indexgetxParser_G.Visibility = Visibility.Visible;



                valueSortBtn = valueSortBtn - 1;

            }
            SortChange_Btn_func(ref name2);
            BurGerCheck_Btn.IsEnabled = true;
            ALLEditCheck_Btn.Content = "全て赤チェック";
        }
        #endregion
        #endregion
    }
}
