/*
 * Handles the preset bank's search-entry combo boxes, the thumbnail pane's layout toggle, the
 * batch thumbnail refresh, the deletion of unused thumbnail files, and the loading of list boxes
 * from text files. No control is held in a field. Each handler finds its controls by building
 * names from the current preset (LoadPresetList.Text) or the clicked button's name, plus a marker
 * and, for pane items, a 1-based item number. The item count comes from a page-count text box.
 * Refresh and cleanup both turn a target path into its thumbnail file name through
 * MetaChange_Lt.setMeta, so the two must agree on that mapping. Handlers that change preset
 * content then call NOT_SAVE_PRESET.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using System.Collections;
using System.Linq;

namespace Pix_Lunch
{
    public partial class MainWindow : System.Windows.Window
    {
        #region ■PresetBank area　Sort

            //↓[ ____l_SortNameSortBtn_l____ ]クリック（ComboBox名前による内容並び替え）
            private void SortComboIndex_func(object sender, EventArgs e)
            {
                //MessageBoxを表示する
                //はい　いいえ　キャンセルで表示
                string Msg = "";
                // Yes sorts entries by their full text, which starts with the search key. No sorts
                // them by the note after "//". Cancel leaves the list untouched and shows a
                // message.
                System.Windows.MessageBoxResult result =System.Windows.MessageBox.Show("[ はい ]で検索文字基準ソート\n" +
                                                                                       "[ いいえ ]で補足説明基準ソート\n" +
                                                                                       "[ キャンセル ]で中止"             , "ComboBoxアイテムを並び替えます"              , 
                                                                                        System.Windows.MessageBoxButton.YesNoCancel);

                // The dialog result is turned into a mode string. Msg stays empty only if none of
                // the three results matches, and then nothing happens.
                if (result == System.Windows.MessageBoxResult.Yes)
                {
                    Msg = "SearchSort";
                }
                else if (result == System.Windows.MessageBoxResult.No)
                {
                    Msg = "IndexSort";
                }
                else if (result == System.Windows.MessageBoxResult.Cancel)
                {
                    Msg = "NoSort";
                }

                // Only the two sort modes touch the combo box. The sibling controls are found by
                // swapping the marker in the clicked button's name for another marker.
                if ( Msg == "IndexSort" || Msg == "SearchSort" )
                {
                    // The handler must be wired to a Button. Its Name has to contain the
                    // sort-button marker, or the replacements below change nothing and the lookups
                    // fail.
                    System.Windows.Controls.Button button = (System.Windows.Controls.Button)sender;
                    string name = button.Name;

                    //name内の文字列”" ____l_SortNameSortBtn_l____ " を " ____l_GroupGrid_l____ " に置き換える
                    string name_a = Regex.Replace(name, "____l_SortNameSortBtn_l____", "____l_GroupGrid_l____");
                    // The group panel is looked up under PresetGroup_Wrap. If FindName returns
                    // null, the next FindName call on GroupPanel throws a NullReferenceException.
                    System.Windows.Controls.WrapPanel GroupPanel = (System.Windows.Controls.WrapPanel)PresetGroup_Wrap.FindName(name_a);

                    string name_b = Regex.Replace(name, "____l_SortNameSortBtn_l____", "____l_SortTxt_l____");
                    System.Windows.Controls.TextBox NameText = (System.Windows.Controls.TextBox)GroupPanel.FindName(name_b);
                    string name_c = Regex.Replace(name, "____l_SortNameSortBtn_l____", "____l_SortIndexTxt_l____");
                    System.Windows.Controls.TextBox IndexText = (System.Windows.Controls.TextBox)GroupPanel.FindName(name_c);

                    //-----------------------------

                    string name_e = Regex.Replace(name, "____l_SortNameSortBtn_l____", "____l_SortCombo_l____");
                    // This combo box holds entries of the form "key   // note", as built by
                    // SortComboAdd_func.
                    System.Windows.Controls.ComboBox ComboBox_Name = (System.Windows.Controls.ComboBox)GroupPanel.FindName(name_e);

                    // List_d is a temporary list. It collects sort keys in a form that List.Sort
                    // can order directly.
                    List<string> List_d = new List<string>();
                    // "^\S*" matches the leading run of non-whitespace characters, which is the
                    // search key at the start of an entry.
                    Regex reg_index_d = new Regex("(^\\S*)", RegexOptions.IgnoreCase);
                    // The items are copied to an array before anything changes. Cast<string>
                    // throws if any item is not a string.
                    string[] array_d = ComboBox_Name.Items.Cast<string>().ToArray();
                    foreach (string ComboText_a in array_d)
                    {
                        // In search mode the entry text is used unchanged, so the order follows
                        // the key and then the rest of the text.
                        if (Msg == "SearchSort")
                        {
                            List_d.Add(ComboText_a);
                        }
                        else if(Msg == "IndexSort")
                        {
                            // Builds "note   key" so the note becomes the sort key. For "abc   //
                            // n1": the match is "abc"; removing it leaves "   // n1"; trimming
                            // gives "// n1"; removing "//" gives " n1"; trimming again gives "n1".
                            // The added string is "n1   abc".
                            string ComboText_b = ComboText_a;
                            Match indexHantei_d = reg_index_d.Match(ComboText_b);
                            ComboText_b = Regex.Replace(ComboText_b, "(^\\S*)", "");
                            ComboText_b = Regex.Replace(ComboText_b, "(^\\s*)"  , "");
                            // Every "//" is removed, not just the first. A note that itself holds
                            // "//" loses those characters too.
                            ComboText_b = Regex.Replace(ComboText_b, "//"       , "");
                            ComboText_b = Regex.Replace(ComboText_b, "(^\\s*)"  , "");
                            // Concatenating the Match calls its ToString, which gives the matched
                            // text. Entries with equal notes are therefore ordered by their key.
                            List_d.Add(ComboText_b + "   " + indexHantei_d);
                        }
                        
                    }
                    // List<string>.Sort uses the default string comparer, which is
                    // culture-sensitive, not ordinal.
                    List_d.Sort();

                    // The combo box is emptied and refilled from the sorted list. Any previous
                    // selection is lost, and an entry typed but never added is discarded.
                    ComboBox_Name.Items.Clear();
                    foreach (string ComboText_c in List_d)
                    {
                        // Search-mode strings were stored unchanged, so they go back as they are.
                        if (Msg == "SearchSort")
                        {
                            ComboBox_Name.Items.Add(ComboText_c);
                        }
                        else if (Msg == "IndexSort")
                        {
                            // Reverses the earlier swap. For "n1   abc": the first token "n1" is
                            // the note; removing it and the following spaces leaves "abc"; the
                            // result is "abc   // n1", the original format.
                            string ComboText_d = ComboText_c;
                            Match indexHantei_e = reg_index_d.Match(ComboText_d);
                            ComboText_d = Regex.Replace(ComboText_d, "(^\\S*)", "");
                            ComboText_d = Regex.Replace(ComboText_d, "(^\\s*)"  , "");
                            ComboBox_Name.Items.Add(ComboText_d + "   // " + indexHantei_e);
                        }
                    }

                    // Selects the first sorted entry. On an empty list WPF rejects index 0, so
                    // nothing is selected.
                    ComboBox_Name.SelectedIndex = 0;
                    // The combo contents are part of the preset, so reordering them marks the
                    // preset as unsaved.
                    NOT_SAVE_PRESET();

                }
                else if (Msg == "NoSort")
                {
                    // Shown for Cancel. The combo box is left as it was.
                    System.Windows.MessageBox.Show("中止しました");
                }
            }

            //↓[ ____l_SortDelBtn_l____ ]クリック（Add.Del）
            private void SortTextDeleteBtn_func(object sender, EventArgs e)
            {
                // The sender is assumed to be the delete button. Its marker is replaced to find
                // the group panel and the combo box that share its name.
                System.Windows.Controls.Button button = (System.Windows.Controls.Button)sender;
                string name = button.Name;

                //___________________________Wrap名作り

                //// name内の文字列___　" ____l_SortDelBtn_l____ " を " ____l_Grid_l____ " に置き換える
                string name_a = Regex.Replace(name, "____l_SortDelBtn_l____", "____l_Grid_l____");
                string name_b = Regex.Replace(name, "____l_SortDelBtn_l____", "____l_Pass_l____");
                string name_c = Regex.Replace(name, "____l_SortDelBtn_l____", "____l_GroupGrid_l____");
                // As in the sort handler, a missing panel makes the next FindName call throw.
                System.Windows.Controls.WrapPanel GroupPanel = (System.Windows.Controls.WrapPanel)PresetGroup_Wrap.FindName(name_c);

                string name_d = Regex.Replace(name, "____l_SortDelBtn_l____", "____l_TPtext_l____");
                System.Windows.Controls.TextBox pagenumTXT = (System.Windows.Controls.TextBox)GroupPanel.FindName(name_d);


                string name_e = Regex.Replace(name, "____l_SortDelBtn_l____", "____l_SortCombo_l____");
                System.Windows.Controls.ComboBox ComboBox_Name = (System.Windows.Controls.ComboBox)GroupPanel.FindName(name_e);

                // Text is the string the combo box currently shows. For an editable combo this may
                // be typed text that matches no item.
                string ComboText = ComboBox_Name.Text;

                //MessageBoxを表示する
                //はい　いいえ　キャンセルで表示
                System.Windows.MessageBoxResult result =
                    System.Windows.MessageBox.Show("現在表示ComboText [  " + ComboText + "  ] を削除しますか？", "削除前確認画面",
                                                    System.Windows.MessageBoxButton.YesNo);

                //何が選択されたか調べる
                if (result == System.Windows.MessageBoxResult.Yes)
                {
                    // Items.Remove removes the first item equal to the text. If none is equal,
                    // nothing is removed, but the preset is still marked unsaved.
                    ComboBox_Name.Items.Remove(ComboText);
                    NOT_SAVE_PRESET();
                }
                else if (result == System.Windows.MessageBoxResult.No)
                {

                    // On No, nothing is removed. GetTimeInput receives the name of the log list
                    // and a line saying the deletion was cancelled.
                    string Pass = "PlayLogIndex_List";
                    string LogText = "ComboBox要素[  " + ComboText + "  ]の削除をキャンセルしました";
                    GetTimeInput(ref Pass, ref LogText);
                }

            }

            //↓[ ____l_SortAddBtn_l____ ]クリック（Add）検索要素追加
            private void SortComboAdd_func(object sender, EventArgs e)
            {
                // "\S*$" takes the trailing run of non-whitespace in an entry, which is the note
                // after "//". An entry that ends in whitespace yields an empty match.
                Regex NoteRegex = new Regex("(\\S*$)", RegexOptions.IgnoreCase);




                System.Windows.Controls.Button button = (System.Windows.Controls.Button)sender;
                string name = button.Name;

                //___________________________Wrap名作り

                string name_a = Regex.Replace(name, "____l_SortAddBtn_l____", "____l_GroupGrid_l____");
                // The marker in the add button's name is replaced to reach the group panel. The
                // two input boxes and the combo box inside it are found the same way.
                System.Windows.Controls.WrapPanel GroupPanel = (System.Windows.Controls.WrapPanel)PresetGroup_Wrap.FindName(name_a);

                string name_b = Regex.Replace(name, "____l_SortAddBtn_l____", "____l_SortTxt_l____");
                System.Windows.Controls.TextBox NameText = (System.Windows.Controls.TextBox)GroupPanel.FindName(name_b);
                string name_c = Regex.Replace(name, "____l_SortAddBtn_l____", "____l_SortIndexTxt_l____");
                System.Windows.Controls.TextBox IndexText = (System.Windows.Controls.TextBox)GroupPanel.FindName(name_c);

                //-----------------------------

                string name_e = Regex.Replace(name, "____l_SortAddBtn_l____", "____l_SortCombo_l____");
                System.Windows.Controls.ComboBox ComboBox_Name = (System.Windows.Controls.ComboBox)GroupPanel.FindName(name_e);



            // The new entry uses the same "key   // note" layout that the sort handler splits
            // apart. For key "abc" and note "n1" it is "abc   // n1".
            string ComboText = NameText.Text + "   // " + IndexText.Text;

                // Set when an existing entry already ends in the same non-empty note. The note
                // therefore acts as the unique field, not the key.
                bool LepeatList = false;

                string[] array = ComboBox_Name.Items.Cast<string>().ToArray();
                // The scan runs over a snapshot before any validation. The flag is only read once
                // both inputs pass the checks below.
                foreach (string nn in array)
                {
                    Match NoteMatch = NoteRegex.Match(nn);

                    if (IndexText.Text == NoteMatch.ToString())
                    {

                        // An empty trailing match is never counted as a duplicate, even when the
                        // note box is also empty.
                        if (NoteMatch.ToString() == "")
                        {

                        }
                        else
                        {
                            LepeatList = true;
                        }

                    }

                }

                // Both fields must be free of whitespace, because the sort and duplicate logic
                // split entries at whitespace. The note box is checked for emptiness before the
                // key box.
                if (!(Regex.IsMatch(NameText.Text, @"(\s)", RegexOptions.None)))
                {

                    // Passing this check also makes the trailing-token comparison above equal to a
                    // comparison of the whole note.
                    if (!(Regex.IsMatch(IndexText.Text, @"(\s)", RegexOptions.None)))
                    {
                        //空白が含まれない
                        if (IndexText.Text == "")
                        {

                            // An empty note is rejected before the key is looked at. With both
                            // fields empty, only this message appears.
                            System.Windows.MessageBox.Show("補足説明が空欄です、入力してください");
                        }
                        else
                        {
                            if (NameText.Text == "")
                            {

                                System.Windows.MessageBox.Show("検索要素が空欄です、入力してください");
                            }
                            else
                            {

                                //MessageBoxを表示する
                                if (LepeatList == true)
                                {
                                    // With YesNo buttons, Yes replaces the entries that have the
                                    // same note, and No leaves the list unchanged.
                                    System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show("[    はい    ] でソート要素の上書き     [   いいえ   ] でキャンセル", "同名の[ 補足説明 ]ソートが存在します、差し替えますか？",
                                                                                            System.Windows.MessageBoxButton.YesNo);

                                    if (result == System.Windows.MessageBoxResult.Yes)
                                    {
                                        // repeatCount is the index of the current item in the
                                        // snapshot. Each removal is followed by an insertion, so
                                        // the live list keeps the same length and indexes.
                                        int repeatCount = 0;
                                        string[] array_b = ComboBox_Name.Items.Cast<string>().ToArray();
                                        foreach (string nn in array_b)
                                        {
                                            Match NoteMatch = NoteRegex.Match(nn);
                                            if (IndexText.Text == NoteMatch.ToString())
                                            {
                                                if (NoteMatch.ToString() != "")
                                                {
                                                    // The removal and insertion work on the live Items
                                                    // collection, while the loop walks the snapshot
                                                    // array_b. Because of that, the loop is not broken
                                                    // by the changes.
                                                    ComboBox_Name.Items.Remove(nn);
                                                    // The new entry goes back at the same index. For ["a
                                                    // // x", "b   // y", "c   // z"] and the new entry
                                                    // "d   // y", index 1 is swapped, giving ["a   //
                                                    // x", "d   // y", "c   // z"]. Every entry with that
                                                    // note is replaced by the new text.
                                                    ComboBox_Name.Items.Insert(repeatCount, ComboText);

                                                    // The combo box then shows the new entry, and the
                                                    // preset is marked unsaved once for each entry
                                                    // replaced.
                                                    ComboBox_Name.Text = ComboText;
                                                    NOT_SAVE_PRESET();
                                                }
                                            }
                                            // The counter goes up for every item, matched or not,
                                            // so it keeps pace with the snapshot index.
                                            repeatCount++;
                                        }
                                    }
                                    else if (result == System.Windows.MessageBoxResult.No)
                                    {
                                        System.Windows.MessageBox.Show("キャンセルしました");
                                    }
                                    else if (result == System.Windows.MessageBoxResult.Cancel)
                                    {
                                        System.Windows.MessageBox.Show("キャンセルしました");
                                    }
                                }
                                else
                                {
                                    // With no duplicate note, the entry is appended at the end. It
                                    // is not placed in sorted order.
                                    ComboBox_Name.Items.Add(ComboText);
                                    ComboBox_Name.Text = ComboText;
                                    NOT_SAVE_PRESET();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Shown when the note contains whitespace.
                        System.Windows.MessageBox.Show("スペース文字は使用できません");
                    }

                }
                else
                {
                    // Shown when the search key contains whitespace. The note is not checked in
                    // that case.
                    System.Windows.MessageBox.Show("スペース文字は使用できません");
                }

    }
        #endregion


        #region ■PresetBank area　ctm.



        private void SavePictiure(ref string dir, ref string TargetFile, ref string Num, ref string Gp)
        {
        }
            #endregion

        #region 左ペイン サムネイル一括更新タグ
        /// <summary>
        /// Switches every item in the thumbnail pane between a thumbnail-only layout and the
        /// standard layout. The caption of Thumb_OnlyOrAll_ChangeLayout says which one to apply.
        /// The caption is swapped after the loop, so it always names the layout the next click will
        /// apply.
        /// </summary>
        private void LPitem_All_ImageOnlyLayout()
        {
            //現在のプリセット
            string PresetExe = LoadPresetList.Text;

            //存在アイテム数取得↓の上位
            //------------------------------------------
            //[ << ]ボタンstackPanel名作成
            string SampleGrid_Main = (LoadPresetList.Text + "____l_GroupGrid_l____");
            // All item controls are found through the preset's group panel or PictureWrap, using
            // names that start with the preset name.
            System.Windows.Controls.WrapPanel SampleGrid = (System.Windows.Controls.WrapPanel)PictureWrap.FindName(SampleGrid_Main);

            // ListBox名作成↓の上位
            string ListA_Name = PresetExe + "____l_ListPass_l____";
            System.Windows.Controls.ListBox ListA = (System.Windows.Controls.ListBox)PictureWrap.FindName(ListA_Name);

            // ListBox名作成↓の上位
            string ListB_Name = PresetExe + "____l_ListIndex_l____";
            System.Windows.Controls.ListBox ListB = (System.Windows.Controls.ListBox)PictureWrap.FindName(ListB_Name);

            // ListBox名作成↓の上位
            string ListC_Name = PresetExe + "____l_ListCheck_l____";
            System.Windows.Controls.ListBox ListC = (System.Windows.Controls.ListBox)PictureWrap.FindName(ListC_Name);

            //ページに表示アイテム数
            string SearchStackWrap = (LoadPresetList.Text + "____l_TittleStack_l____");
            System.Windows.Controls.StackPanel SearchStackWrap_Wrap = (System.Windows.Controls.StackPanel)SampleGrid.FindName(SearchStackWrap);
            string PageTextpass = (LoadPresetList.Text + "____l_TPtext_l____");
            // This text box holds the number of items in the preset. It sets the upper bound of
            // the item loop.
            System.Windows.Controls.TextBox PageTexttext = (System.Windows.Controls.TextBox)SearchStackWrap_Wrap.FindName(PageTextpass);

            //------------------------------------------


            //現在読踏み込みアイテム数
            int PageSEt = 1;
            //テキストボックスの値を数値化
            int endnum = Int32.Parse(PageTexttext.Text);

            // Items are numbered 1 through endnum. Int32.Parse throws if the box is not a whole
            // number, and a value of 0 or less runs no iterations.
            while (PageSEt <= endnum)
            {

                //左ペイン　エクステンダー名作成
                string Extender = LoadPresetList.Text + PageSEt;
                //左ペイン　IndexButton名作成
                string sample_Na = (LoadPresetList.Text + "____l_ButtonA_l____" + PageSEt);
                // For preset "P" and item 3, "P____l_ButtonA_l____3" becomes "P____l_Check_l____3"
                // here and "P____l_Grid_l____3" for the item grid.
                string OnOffCheckBox_Name = sample_Na.Replace("____l_ButtonA_l____", "____l_Check_l____");
                string PictureGridStock = sample_Na.Replace("____l_ButtonA_l____", "____l_Grid_l____");

                System.Windows.Controls.WrapPanel PictureGrid = (System.Windows.Controls.WrapPanel)SampleGrid.FindName(PictureGridStock);

                string checkRockBox_Name = sample_Na.Replace("____l_ButtonA_l____", "____l_Check_l____");

                // The lock check box is looked up inside the item's grid. The grid must exist, or
                // this call throws.
                System.Windows.Controls.CheckBox CheckRockOn = (System.Windows.Controls.CheckBox)PictureGrid.FindName(checkRockBox_Name);







                //対象ファイルパス格納textBox名作成
                string TPBox_Name = (PresetExe + "____l_Pass_l____" + PageSEt);
                // The path text box of the item. Its visibility is used as the marker of which
                // layout the item is in.
                System.Windows.Controls.TextBox TPBox_Pass = (System.Windows.Controls.TextBox)PictureWrap.FindName(TPBox_Name);

                //ファイル名格納変数作成
                string TPBox_Name_text = (PresetExe + "____l_Text_l____" + PageSEt);
                System.Windows.Controls.TextBox TPBox_Pass_text = (System.Windows.Controls.TextBox)PictureWrap.FindName(TPBox_Name_text);

                //グループComboBox名作成
                string ComboBox_Gp_text = (PresetExe + "____l_Gcombo_l____" + PageSEt);
                System.Windows.Controls.ComboBox ComboBox_Gp_textImage = (System.Windows.Controls.ComboBox)PictureWrap.FindName(ComboBox_Gp_text);



                //Image名作成
                string sampleImageName = (PresetExe + "____l_Image_l____" + PageSEt);
                System.Windows.Controls.Image ItemImage = (System.Windows.Controls.Image)PictureWrap.FindName(sampleImageName);

                System.Windows.Controls.Button ItemButtonA = (System.Windows.Controls.Button)PictureWrap.FindName(sample_Na);

                // The thumbnail-only caption collapses the item's text, path, lock, group and
                // button controls.
                if (Convert.ToString(Thumb_OnlyOrAll_ChangeLayout.Content) == "サムネのみ表示")
                {

                    // Only items whose path box is Visible are changed. Items already collapsed
                    // are left alone, and an item whose box is Hidden matches neither branch.
                    if (TPBox_Pass.Visibility == System.Windows.Visibility.Collapsed)
                    {

                    }
                    else if (TPBox_Pass.Visibility == System.Windows.Visibility.Visible)
                    {
                        TPBox_Pass.Visibility = System.Windows.Visibility.Collapsed;
                        TPBox_Pass_text.Visibility = System.Windows.Visibility.Collapsed;
                        CheckRockOn.Visibility = System.Windows.Visibility.Collapsed;
                        ComboBox_Gp_textImage.Visibility = System.Windows.Visibility.Collapsed;
                        ItemButtonA.Visibility = System.Windows.Visibility.Collapsed;

                        // In thumbnail-only layout the item grid shrinks to a 158 by 158 square
                        // and the image stretches to fill it.
                        PictureGrid.Width = 158;
                        PictureGrid.Height = 158;
                        PictureGrid.Margin = new Thickness(0, 0, 0, 0);
                        ItemImage.HorizontalAlignment = HorizontalAlignment.Stretch;
                        ItemImage.VerticalAlignment = VerticalAlignment.Stretch;
                        ItemImage.Margin = new Thickness(4, 4, 0, 0);
                    }

                }
                else if (Convert.ToString(Thumb_OnlyOrAll_ChangeLayout.Content) == "標準レイアウト")
                {

                    // The standard-layout caption restores only items whose path box is Collapsed.
                    if (TPBox_Pass.Visibility == System.Windows.Visibility.Visible)
                    {

                    }
                    else if (TPBox_Pass.Visibility == System.Windows.Visibility.Collapsed)
                    {
                        TPBox_Pass.Visibility = System.Windows.Visibility.Visible;
                        TPBox_Pass_text.Visibility = System.Windows.Visibility.Visible;
                        CheckRockOn.Visibility = System.Windows.Visibility.Visible;
                        ComboBox_Gp_textImage.Visibility = System.Windows.Visibility.Visible;
                        ItemButtonA.Visibility = System.Windows.Visibility.Visible;

                        // Standard layout is 170 wide by 216 high, with room for the controls
                        // below the image.
                        PictureGrid.Width = 170;
                        PictureGrid.Height = 216;
                        PictureGrid.Margin = new Thickness(6, 8, 0, 0);
                        // The image alignments are copied from the window's own
                        // HorizontalAlignment and VerticalAlignment values.
                        ItemImage.HorizontalAlignment = this.HorizontalAlignment;
                        ItemImage.VerticalAlignment = this.VerticalAlignment;
                        ItemImage.Margin = new Thickness(10, 0, 0, 0);
                    }



                }


                PageSEt++;
            }





            // Swapping the caption after the loop makes consecutive clicks alternate. For example,
            // if the caption reads standard layout, this click restores every item and then the
            // caption changes to the thumbnail-only one. Any other caption leaves it as it is.
            if (Convert.ToString(Thumb_OnlyOrAll_ChangeLayout.Content) == "標準レイアウト")
            {
                Thumb_OnlyOrAll_ChangeLayout.Content = "サムネのみ表示";
            }
            else if (Convert.ToString(Thumb_OnlyOrAll_ChangeLayout.Content) == "サムネのみ表示")
            {
                Thumb_OnlyOrAll_ChangeLayout.Content = "標準レイアウト";
            }


        }

        /// <summary>
        /// The preset is marked unsaved before the layout changes, so a layout switch counts as an
        /// unsaved change.
        /// </summary>
        private void Thumb_OnlyOrAll_ChangeLayout_Click(object sender, RoutedEventArgs e)
        {
            // The layout is toggled right after, by LPitem_All_ImageOnlyLayout.
            NOT_SAVE_PRESET();

            LPitem_All_ImageOnlyLayout();
        }
        #endregion

        //タグ一括更新エリア
        #region 左ペイン サムネイル一括更新タグ

        //□全Grid再更新
        private void RefreshPresetBtn_Click(object sender, RoutedEventArgs e)
        {

            //MessageBoxを表示する
            System.Windows.MessageBoxResult result =
                System.Windows.MessageBox.Show("全てのサムネイルを再描画します", "一括更新前確認画面",
                                                System.Windows.MessageBoxButton.YesNo);


            //何が選択されたか調べる
            if (result == System.Windows.MessageBoxResult.Yes)
            {
                //現在のプリセット
                string PresetExe = LoadPresetList.Text;

                //存在アイテム数取得↓の上位
                //------------------------------------------
                //[ << ]ボタンstackPanel名作成
                string SampleGrid_Main = (LoadPresetList.Text + "____l_GroupGrid_l____");
                // The lookups follow the same naming scheme as the layout toggle: the preset name,
                // a marker and the item number.
                System.Windows.Controls.WrapPanel SampleGrid = (System.Windows.Controls.WrapPanel)PictureWrap.FindName(SampleGrid_Main);

                // ListBox名作成↓の上位
                string ListA_Name = PresetExe + "____l_ListPass_l____";
                System.Windows.Controls.ListBox ListA = (System.Windows.Controls.ListBox)PictureWrap.FindName(ListA_Name);

                // ListBox名作成↓の上位
                string ListB_Name = PresetExe + "____l_ListIndex_l____";
                System.Windows.Controls.ListBox ListB = (System.Windows.Controls.ListBox)PictureWrap.FindName(ListB_Name);

                // ListBox名作成↓の上位
                string ListC_Name = PresetExe + "____l_ListCheck_l____";
                System.Windows.Controls.ListBox ListC = (System.Windows.Controls.ListBox)PictureWrap.FindName(ListC_Name);

                //ページに表示アイテム数
                string SearchStackWrap = (LoadPresetList.Text + "____l_TittleStack_l____");
                System.Windows.Controls.StackPanel SearchStackWrap_Wrap = (System.Windows.Controls.StackPanel)SampleGrid.FindName(SearchStackWrap);
                string PageTextpass = (LoadPresetList.Text + "____l_TPtext_l____");
                System.Windows.Controls.TextBox PageTexttext = (System.Windows.Controls.TextBox)SearchStackWrap_Wrap.FindName(PageTextpass);

                //------------------------------------------

                //現在読踏み込みアイテム数
                int PageSEt = 1;

                //テキストボックスの値を数値化
                int endnum = Int32.Parse(PageTexttext.Text);

                // Items are visited in order from 1 to the count in the page-count box.
                while (PageSEt <= endnum)
                {

                    //左ペイン　エクステンダー名作成
                    string Extender = LoadPresetList.Text + PageSEt;
                    //左ペイン　IndexButton名作成
                    string sample_Na2 = (LoadPresetList.Text + "____l_ButtonA_l____" + PageSEt);
                    string OnOffCheckBox_Name = sample_Na2.Replace("____l_ButtonA_l____", "____l_Check_l____");
                    string PictureGridStock = sample_Na2.Replace("____l_ButtonA_l____", "____l_Grid_l____");

                    System.Windows.Controls.WrapPanel PictureGrid = (System.Windows.Controls.WrapPanel)SampleGrid.FindName(PictureGridStock);

                    string checkRockBox_Name = sample_Na2.Replace("____l_ButtonA_l____", "____l_Check_l____");

                    System.Windows.Controls.CheckBox CheckRockOn = (System.Windows.Controls.CheckBox)PictureGrid.FindName(checkRockBox_Name);

                    // IsChecked is a nullable bool. A locked item is skipped with a log line, and
                    // an item whose check box is indeterminate (null) is skipped with no log line.
                    if (CheckRockOn.IsChecked == true)
                    {
                        // Log lines are inserted at index 0, so the newest message is shown first.
                        PlayLogIndex_List.Items.Insert(0, "ロックされてるので   " + Extender + "   を再更新しませんでした");
                        DoEvents();
                    }
                    else if (CheckRockOn.IsChecked == false)
                    {

                        //対象ファイルパス格納textBox名作成
                        string TPBox_Name = (PresetExe + "____l_Pass_l____" + PageSEt);
                        System.Windows.Controls.TextBox TPBox_Pass = (System.Windows.Controls.TextBox)PictureWrap.FindName(TPBox_Name);

                        //ファイル名格納変数作成
                        string ButtonA_Name = (PresetExe + "____l_ButtonA_l____" + PageSEt);
                        string ItemText_Name = (PresetExe + "____l_Text_l____" + PageSEt);
                        // The path text box holds the target file. Its text is handed to
                        // CreateThumb and later used for the display name.
                        string targetClip = TPBox_Pass.Text;

                        //ファイル名をMetan情報から取得して、サムネ生成する処理
                        // The thumbnail file name comes from setMeta applied to the target path.
                        // The same mapping is used to find in-use thumbnails when deleting unused
                        // ones.
                        string MetaName = MetaChange_Lt.setMeta(targetClip);

                        // ImageMode, OwnMetaName and ThumbUpDateType choose the CreateThumb
                        // behaviour for a full batch refresh. An empty OwnMetaName is passed for
                        // every item.
                        string ImageMode = "All";
                        string OwnMetaName = "";
                        string ThumbUpDateType = "AllUpdate";

                        // The strings "All" and "AllUpdate" are passed through variables, not as
                        // literals, because the parameters are ref.
                        CreateThumb(ref targetClip,
                                    ref MetaName,
                                    ref ButtonA_Name,
                                    ref ImageMode,
                                    ref OwnMetaName,
                                    ref ThumbUpDateType);

                        System.Windows.Controls.TextBox ItemText_Box = (System.Windows.Controls.TextBox)PictureWrap.FindName(ItemText_Name);
                        // The display name is the file name without folder or extension. For a
                        // path ending in "clip.mp4" it becomes "clip".
                        ItemText_Box.Text = System.IO.Path.GetFileNameWithoutExtension(TPBox_Pass.Text);

                        string CaptionUpDateType = "UpDate";
                        // Rewrites the item's caption in update mode, using the names of the lock
                        // check box, the path box and the item grid.
                        NewCreate_LpContentTextWrite_func(ref OnOffCheckBox_Name, ref TPBox_Name, ref PictureGridStock, ref CaptionUpDateType);

                        PlayLogIndex_List.Items.Insert(0, "LPアイテム   " + Extender + "   を再更新しました");

                        DoEvents();

                    }

                    // Locked and unlocked items both advance the counter, so every index up to the
                    // count is visited once.
                    PageSEt++;
                }
                //プリセットを未保存アイテムでの表示に変更する処理
                NOT_SAVE_PRESET();



            }
            else if (result == System.Windows.MessageBoxResult.No)
            {
                // Shown for No. No item is touched.
                System.Windows.MessageBox.Show("中断しました");
            }



        }

        /// <summary>
        /// Regenerates unlocked items only when the file's last-write time no longer matches the
        /// time stamp stored in the lock check box caption. It is public and does not ask for
        /// confirmation, unlike RefreshPresetBtn_Click.
        /// </summary>
        public void Refresh_LPitem_ReUpdate_func()
        {
            //現在のプリセット
            string PresetExe = LoadPresetList.Text;

            //存在アイテム数取得↓の上位
            //------------------------------------------
            //[ << ]ボタンstackPanel名作成
            string SampleGrid_Main = (LoadPresetList.Text + "____l_GroupGrid_l____");
            System.Windows.Controls.WrapPanel SampleGrid = (System.Windows.Controls.WrapPanel)PictureWrap.FindName(SampleGrid_Main);

            // ListBox名作成↓の上位
            string ListA_Name = PresetExe + "____l_ListPass_l____";
            System.Windows.Controls.ListBox ListA = (System.Windows.Controls.ListBox)PictureWrap.FindName(ListA_Name);

            // ListBox名作成↓の上位
            string ListB_Name = PresetExe + "____l_ListIndex_l____";
            System.Windows.Controls.ListBox ListB = (System.Windows.Controls.ListBox)PictureWrap.FindName(ListB_Name);

            // ListBox名作成↓の上位
            string ListC_Name = PresetExe + "____l_ListCheck_l____";
            System.Windows.Controls.ListBox ListC = (System.Windows.Controls.ListBox)PictureWrap.FindName(ListC_Name);

            //ページに表示アイテム数
            string SearchStackWrap = (LoadPresetList.Text + "____l_TittleStack_l____");
            System.Windows.Controls.StackPanel SearchStackWrap_Wrap = (System.Windows.Controls.StackPanel)SampleGrid.FindName(SearchStackWrap);
            string PageTextpass = (LoadPresetList.Text + "____l_TPtext_l____");
            System.Windows.Controls.TextBox PageTexttext = (System.Windows.Controls.TextBox)SearchStackWrap_Wrap.FindName(PageTextpass);
            //------------------------------------------

            Regex index_a = new Regex("(^\\S*)", RegexOptions.IgnoreCase);
            //現在読踏み込みアイテム数
            int PageSEt = 1;

            //テキストボックスの値を数値化
            int endnum = Int32.Parse(PageTexttext.Text);

            // Only items whose IsChecked is exactly false are examined. Locked and indeterminate
            // items are skipped silently.
            while (PageSEt <= endnum)
            {

                //左ペイン　エクステンダー名作成
                string Extender = LoadPresetList.Text + PageSEt;
                //左ペイン　IndexButton名作成
                string sample_Na2 = (LoadPresetList.Text + "____l_ButtonA_l____" + PageSEt);
                string OnOffCheckBox_Name = sample_Na2.Replace("____l_ButtonA_l____", "____l_Check_l____");
                string PictureGridStock = sample_Na2.Replace("____l_ButtonA_l____", "____l_Grid_l____");

                System.Windows.Controls.WrapPanel PictureGrid = (System.Windows.Controls.WrapPanel)SampleGrid.FindName(PictureGridStock);

                string checkRockBox_Name = sample_Na2.Replace("____l_ButtonA_l____", "____l_Check_l____");

                System.Windows.Controls.CheckBox CheckRockOn = (System.Windows.Controls.CheckBox)PictureGrid.FindName(checkRockBox_Name);

                //〇ロックされてないアイテムなら
                if (CheckRockOn.IsChecked == false)
                {
                    //対象ファイルパス格納textBox名作成
                    string TPBox_Name_for_AllGrid = (PresetExe + "____l_Pass_l____" + PageSEt);
                    // Here the path box is looked up inside the item grid, while the refresh step
                    // below looks it up again through PictureWrap.
                    System.Windows.Controls.TextBox TPBox_Pass = (System.Windows.Controls.TextBox)PictureGrid.FindName(TPBox_Name_for_AllGrid);

                    //ファイル名格納変数作成
                    string ButtonA_Name = (PresetExe + "____l_ButtonA_l____" + PageSEt);
                    string ItemText_Name = (PresetExe + "____l_Text_l____" + PageSEt);

                    // The caption is read as text. Its second whitespace-separated word is taken
                    // as the recorded time stamp.
                    string CheckCaption = Convert.ToString(CheckRockOn.Content);
                    // Removes the first word and the whitespace after it. For the caption "A B C"
                    // this leaves "B C", and the match below gives "B".
                    CheckCaption = Regex.Replace(CheckCaption, "(^\\S*)(\\s*)", "");
                    Match RecordedStamp = index_a.Match(CheckCaption);

                    // Any exception in this block is caught and logged with the same message. That
                    // includes the time lookup, CreateThumb and the caption update.
                    try
                    {
                        //変更日時の取得
                        DateTime dt = System.IO.File.GetLastWriteTime(TPBox_Pass.Text);


                        //最終更新日時をLPノードに記録した修正日時と照会
                        string FileStamp = DayTimeChange.setDayTime(dt.ToString());

                        // The two stamps are compared as plain strings. setDayTime must produce
                        // the same format as the recorded stamp, or every item is regenerated.
                        if (FileStamp != RecordedStamp.ToString())
                        {
                            // The path box is looked up again under PictureWrap. Its text is the
                            // path handed to CreateThumb.
                            System.Windows.Controls.TextBox TPBox_Pass_Wrap = (System.Windows.Controls.TextBox)PictureWrap.FindName(TPBox_Name_for_AllGrid);
                            string targetClip = TPBox_Pass_Wrap.Text;

                            //ファイル名をMetan情報から取得して、サムネ生成する処理
                            string MetaName = MetaChange_Lt.setMeta(targetClip);

                            string ImageMode = "All";
                            string OwnMetaName = "";
                            string ThumbUpDateType = "AllUpdate";

                            CreateThumb(ref targetClip,
                                        ref MetaName,
                                        ref ButtonA_Name,
                                        ref ImageMode,
                                        ref OwnMetaName,
                                        ref ThumbUpDateType);

                            System.Windows.Controls.TextBox ItemText_Box = (System.Windows.Controls.TextBox)PictureWrap.FindName(ItemText_Name);
                            ItemText_Box.Text = System.IO.Path.GetFileNameWithoutExtension(TPBox_Pass_Wrap.Text);

                            string CaptionUpDateType = "UpDate";
                            NewCreate_LpContentTextWrite_func(ref OnOffCheckBox_Name, ref TPBox_Name_for_AllGrid, ref PictureGridStock, ref CaptionUpDateType);

                            PlayLogIndex_List.Items.Insert(0, "LPアイテム   " + Extender + "   を再更新しました");

                            DoEvents();
                        }

                    }
                    catch
                    {
                        // The message says the file is missing or is a shortcut whose modification
                        // time cannot be read.
                        PlayLogIndex_List.Items.Insert(0, Extender + "   はファイルが存在しないか、更新日時の取得できないタイプのショートカットです");
                    }

                }
                PageSEt++;
            }
        }
        //□全Grid再更新
        private void Refresh_LPitem_ReUpdate_Click(object sender, RoutedEventArgs e)
        {

            // The button only delegates, so the same check can be run from elsewhere by calling
            // the public method.
            Refresh_LPitem_ReUpdate_func();
        }

        //□未使用のサムネ一括削除
        private void UnUsedThumb_AllDelete_Click(object sender, RoutedEventArgs e)
        {
            //現在のプリセット
            string PresetExe = LoadPresetList.Text;

            //存在アイテム数取得↓の上位
            //------------------------------------------
            //[ << ]ボタンstackPanel名作成
            string SampleGrid_Main = (LoadPresetList.Text + "____l_GroupGrid_l____");
            System.Windows.Controls.WrapPanel SampleGrid = (System.Windows.Controls.WrapPanel)PictureWrap.FindName(SampleGrid_Main);

            // ListBox名作成↓の上位
            string ListA_Name = PresetExe + "____l_ListPass_l____";
            System.Windows.Controls.ListBox ListA = (System.Windows.Controls.ListBox)PictureWrap.FindName(ListA_Name);

            // ListBox名作成↓の上位
            string ListB_Name = PresetExe + "____l_ListIndex_l____";
            System.Windows.Controls.ListBox ListB = (System.Windows.Controls.ListBox)PictureWrap.FindName(ListB_Name);

            // ListBox名作成↓の上位
            string ListC_Name = PresetExe + "____l_ListCheck_l____";
            System.Windows.Controls.ListBox ListC = (System.Windows.Controls.ListBox)PictureWrap.FindName(ListC_Name);

            //ページに表示アイテム数
            string SearchStackWrap = (LoadPresetList.Text + "____l_TittleStack_l____");
            System.Windows.Controls.StackPanel SearchStackWrap_Wrap = (System.Windows.Controls.StackPanel)SampleGrid.FindName(SearchStackWrap);
            string PageTextpass = (LoadPresetList.Text + "____l_TPtext_l____");
            System.Windows.Controls.TextBox PageTexttext = (System.Windows.Controls.TextBox)SearchStackWrap_Wrap.FindName(PageTextpass);
            //------------------------------------------

            string currentpass = System.Environment.CurrentDirectory;
            // The preset name picks the folder MM\SamP\<preset> under the current working
            // directory. This folder holds the thumbnails and fixed files.
            string lassttPreset_a = LoadPresetList.Text;

            //GlobalListBox
            System_ListBox.Items.Clear();
            // System_ListBox and System_ListBox2nd are window lists used as scratch storage. They
            // are cleared so earlier runs leave nothing behind.
            System_ListBox2nd.Items.Clear();

            // This collects every file still in use: the thumbnail of each listed path and the
            // preset's fixed files. Anything else in the folder is treated as unused. An empty
            // path list still takes one pass, so the fixed files are kept.
            string[] array_d = ListA.Items.Cast<string>().ToArray();
            foreach (string ComboText in array_d.DefaultIfEmpty(""))
            {
                // The thumbnail name comes from the same setMeta mapping the refresh code uses. A
                // thumbnail is kept only if its name matches a listed path.
                string MetaName = MetaChange_Lt.setMeta(ComboText);

                // Paths are built by string concatenation, and the matches below are exact,
                // case-sensitive string equality. A kept path must match the text returned by
                // Directory.GetFiles character for character.
                string ThumbFile = (currentpass + "\\MM\\SamP\\" + lassttPreset_a + "\\" + MetaName + ".jpg");
                string FolderJpg = (currentpass + "\\MM\\SamP\\" + lassttPreset_a + "\\folder.jpg");
                string ThumbnailTxt = (currentpass + "\\MM\\SamP\\" + lassttPreset_a + "\\@Thumbnail.txt");
                string PassTxt = (currentpass + "\\MM\\SamP\\" + lassttPreset_a + "\\@Pass.txt");
                string SortTxtFile = (currentpass + "\\MM\\SamP\\" + lassttPreset_a + "\\@Sort.txt");
                string TotalNumTxt = (currentpass + "\\MM\\SamP\\" + lassttPreset_a + "\\@TotalNum.txt");
                // The preset's own text file is stored in its folder as <preset>.txt.
                string PresetTxt = (currentpass + "\\MM\\SamP\\" + lassttPreset_a + "\\" + LoadPresetList.Text + ".txt");
                //↓指定したフォルド内のファイルを参照するやつ
                var files_a = Directory.GetFiles(currentpass + "\\MM\\SamP\\" + lassttPreset_a, "*", System.IO.SearchOption.TopDirectoryOnly);

                // The folder is scanned again for each listed path. Work grows with the number of
                // paths times the number of files, and a missing folder throws
                // DirectoryNotFoundException.
                foreach (string FolderFile in files_a)
                {
                    //使用中のサムネファイルと登録されてるアイデンティティファイルを取得
                    if (FolderFile == ThumbFile ||
                        FolderFile == FolderJpg ||
                        FolderFile == ThumbnailTxt ||
                        FolderFile == PassTxt ||
                        FolderFile == SortTxtFile ||
                        FolderFile == TotalNumTxt ||
                        FolderFile == PresetTxt)
                    {
                        //↓リストボックスに入ってるか調べ、入ってなかったら適用
                        bool yes_a = System_ListBox.Items.Contains(FolderFile);
                        // Each kept file is added once, even when several listed paths map to the
                        // same thumbnail.
                        if (!yes_a)
                        {
                            System_ListBox.Items.Add(FolderFile);
                        }
                    }

                }

            }

            int TotalNumA_a = 0;
            // A fresh scan lists every file in the folder as a candidate for deletion. The counter
            // starts at the file count.
            var files_a2 = Directory.GetFiles(currentpass + "\\MM\\SamP\\" + lassttPreset_a, "*", System.IO.SearchOption.TopDirectoryOnly);
            foreach (var FolderFile in files_a2)
            {
                System_ListBox2nd.Items.Add(FolderFile);
                TotalNumA_a++;
            }

            // Each candidate that also appears in the keep list is removed. The count drops with
            // it, leaving only unused files. For example, 5 files and 3 kept leave 2.
            string[] array_a2 = System_ListBox2nd.Items.Cast<string>().ToArray();
            foreach (string a11 in array_a2)
            {
                string[] array_b2 = System_ListBox.Items.Cast<string>().ToArray();
                foreach (string l11 in array_b2)
                {
                    if (a11 == l11)
                    {
                        System_ListBox2nd.Items.Remove(l11);
                        TotalNumA_a--;
                    }
                }
            }

            // With nothing unused, the handler shows a message and leaves System_ListBox2nd empty.
            if (TotalNumA_a == 0)
            {
                System.Windows.MessageBox.Show("未使用サムネ画像はありませんでした");
            }
            else
            {


                //MessageBoxを表示する
                System.Windows.MessageBoxResult result =
                    System.Windows.MessageBox.Show(TotalNumA_a + "  個の未使用サムネ画像を削除しますか？", "一括更新前確認画面",
                                                    System.Windows.MessageBoxButton.YesNo);

                //何が選択されたか調べる
                if (result == System.Windows.MessageBoxResult.Yes)
                {


                    // Each file is deleted and then dropped from the list. An exception from
                    // File.Delete is not caught here, so it ends the loop and leaves the remaining
                    // paths listed.
                    string[] array_b2 = System_ListBox2nd.Items.Cast<string>().ToArray();
                    foreach (string l11 in array_b2)
                    {
                        File.Delete(l11);
                        System_ListBox2nd.Items.Remove(l11);
                    }


                }
                else if (result == System.Windows.MessageBoxResult.No)
                {
                    System.Windows.MessageBox.Show("中断しました");
                    // On No, the candidate list is cleared and no file is deleted.
                    System_ListBox2nd.Items.Clear();
                }
            }
        }

        #endregion

        #region オブジェクトボード領域

        private void ClipPasteFunc(ref string Num)
        {
        }

        #endregion
        /// <summary>
        /// Fills one of seven list boxes with the lines of a Shift_JIS text file. oList names the
        /// target box. Any other value reads the file but changes no list box, and neither ref
        /// argument is modified.
        /// </summary>
        private void ReRoadListFunc(ref string oName, ref string oList)
        {
            //変数の現在パス生成
            string currentPass = System.Environment.CurrentDirectory;

            string File_name;
            // oName may include a subfolder. "SysF\@PresetListGroup" maps to
            // MM\SysF\@PresetListGroup.txt under the working directory.
            File_name = currentPass + "\\" + "MM" + "\\" + oName + ".txt";

            // StreamReader throws if the file does not exist. The target list is then left as it
            // was, because it has not been cleared yet.
            StreamReader sr = new StreamReader(File_name, System.Text.Encoding.GetEncoding("shift_jis"));

            string TextA;

            // The target box is cleared first, so after a successful read its contents are exactly
            // the lines of the file.
            if (oList == "Group_ListBox")
            {
                Group_ListBox.Items.Clear();
            }
            else if (oList == "Tag_A_ListBox")
            {
                Tag_A_ListBox.Items.Clear();
            }
            else if (oList == "Tag_B_ListBox")
            {
                Tag_B_ListBox.Items.Clear();
            }
            else if (oList == "Tag_C_ListBox")
            {
                Tag_C_ListBox.Items.Clear();
            }
            else if (oList == "Tag_D_ListBox")
            {
                Tag_D_ListBox.Items.Clear();
            }
            else if (oList == "Tag_E_ListBox")
            {
                Tag_E_ListBox.Items.Clear();
            }
            else if (oList == "Tag_F_ListBox")
            {
                Tag_F_ListBox.Items.Clear();
            }

            // Every line, including empty ones, becomes one item, in file order.
            while ((TextA = sr.ReadLine()) != null)
            {
                if (oList == "Group_ListBox")
                {
                    Group_ListBox.Items.Add(TextA);
                }
                else if (oList == "Tag_A_ListBox")
                {
                    Tag_A_ListBox.Items.Add(TextA);
                }
                else if (oList == "Tag_B_ListBox")
                {
                    Tag_B_ListBox.Items.Add(TextA);
                }
                else if (oList == "Tag_C_ListBox")
                {
                    Tag_C_ListBox.Items.Add(TextA);
                }
                else if (oList == "Tag_D_ListBox")
                {
                    Tag_D_ListBox.Items.Add(TextA);
                }
                else if (oList == "Tag_E_ListBox")
                {
                    Tag_E_ListBox.Items.Add(TextA);
                }
                else if (oList == "Tag_F_ListBox")
                {
                    Tag_F_ListBox.Items.Add(TextA);
                }
            }
            sr.Close();
        }

        /// <summary>
        /// Loads the group list file into Group_ListBox, then calls LoadThumGroup once for each
        /// group in order, and finally writes a log line.
        /// </summary>
        private void LoadingGlobalPresetFunc()
        {


            string oList = "Group_ListBox";
            // The relative name is resolved by ReRoadListFunc to MM\SysF\@PresetListGroup.txt.
            string oName = ("SysF\\@PresetListGroup");

            ReRoadListFunc(ref oName, ref oList);

            // The group names are copied to an array first, so LoadThumGroup can change
            // Group_ListBox without breaking the loop.
            string[] array = Group_ListBox.Items.Cast<string>().ToArray();
            int GroupNumber = 1;
            string GroupName = "";
            foreach (string group_tag in array)
            {
                GroupName = group_tag;

                // Groups are numbered from 1 in file order. The first line of the file is group 1.
                LoadThumGroup(ref GroupName, ref GroupNumber);

                GroupNumber++;
            }

            string Pass = "PlayLogIndex_List";
            string LogText = ("サムネイルを読み込みました");

            // The completion message goes to the log list through GetTimeInput.
            GetTimeInput(ref Pass, ref LogText);
        }
    }
}
