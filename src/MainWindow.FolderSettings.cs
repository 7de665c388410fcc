/*
 * Handles the folder-settings panel of the main window, where each preset keeps folder entries in
 * LoadingPassList_Combo as single strings of group number, filter and path separated by two
 * spaces. AddLoadFolderSetting_Btn_Click builds and adds such entries, and the update and delete
 * handlers split every entry back into its three parts and pass them to InFolder_UpDateAndAdd_func
 * or InFolder_Delete_func. Per-preset controls are found by name, built from the text of
 * LoadPresetList plus a marker suffix and, for per-picture controls, a 1-based number. The Uid of
 * Closed_EditPathMenue is an Open/Close flag shared by the paste, drop-down and close handlers.
 */
namespace Pix_Lunch {
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    ///
    using Microsoft.VisualBasic.FileIO;
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class MainWindow : Window
    {
        //検索モードの設定処理を実行
        private void DelFolderMode_UpDateBtn_Click(object sender, RoutedEventArgs e)
        {
            // Marks the preset as unsaved before any work, whereas AddFolderMode_UpDateBtn_Click
            // does so at its end.
            NOT_SAVE_PRESET();

            string SearchType = "";
            // When the combo shows neither mode text, SearchType stays empty and is still passed
            // on.
            if (AddFolderMode_Combo.Text == "フォルダ追加モード") { SearchType = "Add"; }
            else if (AddFolderMode_Combo.Text == "フォルダ内検索モード") { SearchType = "Search"; }

            // Runs the full update pass first, so every entry is refreshed or added before the
            // delete pass below walks the same entry list.
            AddFolderMode_UpDateBtn_func(ref SearchType);

            // Each entry has the form written by AddLoadFolderSetting_Btn_Click. For "2  ALL
            // pics\a b" the steps below give FristWords "2", SecondWords "ALL" and LastWords
            // "pics\a b"; the remainder is not split again, so spaces inside the path survive.
            string[] LoadPassList = LoadingPassList_Combo.Items.Cast<String>().ToArray();
            foreach (String SingleLoadPassList in LoadPassList)
            {
                try
                {
                    string SingleData = SingleLoadPassList;

                    //最初にスペースが出てきたとこまでの文字列を切り取る。
                    Regex regex = new Regex("(^\\S*)", RegexOptions.IgnoreCase);
                    Match FristWord = regex.Match(SingleData);
                    string FristWords = FristWord.ToString();
                    // ^\S* removes the token just matched and ^\s* the run of spaces after it, so
                    // the next match starts at the second token. On an empty remainder the tokens
                    // come out as empty strings instead of failing.
                    SingleData = Regex.Replace(SingleData, "(^\\S*)", "");
                    SingleData = Regex.Replace(SingleData, "(^\\s*)", "");

                    //次にスペースが出てきたとこまでの文字列を切り取る。
                    Match SecondWord = regex.Match(SingleData);
                    string SecondWords = SecondWord.ToString();
                    SingleData = Regex.Replace(SingleData, "(^\\S*)", "");
                    SingleData = Regex.Replace(SingleData, "(^\\s*)", "");

                    //残りの文字列を切り取る。
                    string LastWords = SingleData;

                    InFolder_Delete_func(ref FristWords, ref SecondWords, ref LastWords);
                }
                catch
                {
                    // Any exception from parsing or from InFolder_Delete_func is logged at the top
                    // of PlayLogIndex_List and the loop goes on with the next entry.
                    PlayLogIndex_List.Items.Insert(0, "指定されたフォルダが存在しませんでした");
                }
            }

            // The body runs once: both the success path and the catch end in break. If a FindName
            // lookup returns null, the next member access throws and the catch leaves without
            // doing the remaining steps.
            while (true)
            {
                try
                {
                    string GridNameEdit_ST = LoadPresetList.Text + "____l_GroupGrid_l____";
                    WrapPanel GridNameEdit_ST_get = (WrapPanel)PictureWrap.FindName(GridNameEdit_ST);
                    string StackNameEdit = LoadPresetList.Text + "____l_TittleStack_l____";
                    StackPanel StackNameEdit_GET = (StackPanel)GridNameEdit_ST_get.FindName(StackNameEdit);

                    //現在の設定内容取得
                    string PassText = LoadPresetList.Text + "____l_ListPass_l____";
                    // The preset's stored path list is compared against AddFolderListBox;
                    // positions in the old list serve as picture numbers.
                    ListBox PassText_get = (ListBox)PictureWrap.FindName(PassText);
                    string[] LoadingPassList_old = PassText_get.Items.Cast<String>().ToArray();
                    string[] LoadingPassList_new = AddFolderListBox.Items.Cast<String>().ToArray();

                    int OldCount = LoadingPassList_old.Length;
                    int MatchCountdown = OldCount;
                    // PictureNum is the 1-based position of the current old entry, so the third
                    // entry addresses the controls ending in ____l_Check_l____3 and
                    // ____l_Pass_l____3.
                    int PictureNum = 0;

                    foreach (String LoadPassList_old in LoadingPassList_old)
                    {
                        PictureNum = PictureNum + 1;
                        foreach (String LoadPassList_new in LoadingPassList_new)
                        {
                            // MatchCountdown starts at the old list length and drops by one for each
                            // entry in AddFolderListBox that equals this old entry. So MatchCountdown ==
                            // OldCount means the entry matched none of them. Duplicate matches lower
                            // MatchCountdown by more than one, but any match at all keeps the picture.
                            if (LoadPassList_new == LoadPassList_old) { MatchCountdown = MatchCountdown - 1; }
                        }
                        // Reached only for an old entry with no equal string in AddFolderListBox.
                        if (MatchCountdown == OldCount)
                        {
                            string str = LoadPresetList.Text;
                            // InText__p receives the image control name for this picture number.
                            InText__p.Text = str + "____l_Image_l____" + PictureNum;
                            string CheckName = str + "____l_Check_l____" + PictureNum;
                            CheckBox CheckName_get = (CheckBox)PictureWrap.FindName(CheckName);
                            // A checked box keeps the picture; only an unchecked one has its path
                            // text overwritten with the DeleteObject marker, which is in place
                            // before LocalItemsSort_func runs in DeleteMode below.
                            if (CheckName_get.IsChecked == false)
                            {
                                string PassName = str + "____l_Pass_l____" + PictureNum;
                                TextBox PassText_TB = (TextBox)PictureWrap.FindName(PassName);
                                PassText_TB.Text = "DeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObject";
                            }
                        }
                        // Reset for the next old entry, since the inner loop may have lowered it.
                        MatchCountdown = OldCount;
                    }

                    string DeleteMode = "DeleteMode";
                    bool DeleteMode_bool = false;
                    // The sort runs after all markers are set; AddFolderListBox is then cleared so
                    // the next comparison starts from an empty list.
                    LocalItemsSort_func(ref DeleteMode, ref DeleteMode_bool);

                    AddFolderListBox.Items.Clear();
                    OptimizeLocalPathListBox_Func();

                    string LayoutType = "Loading";
                    // Layout refresh comes last, after the path list has been optimized.
                    LocalPreset_LayoutEdit_func(ref LayoutType);

                    break;
                }
                catch { break; }
            }
        }

        //検索モードの設定処理を実行
        private void AddFolderMode_UpDateBtn_func(ref string SearchType)
        {
            // Refresh_LPitem_ReUpdate_func is called once before any entry is processed.
            Refresh_LPitem_ReUpdate_func();

            string[] LoadPassList = LoadingPassList_Combo.Items.Cast<String>().ToArray();
            foreach (String SingleLoadPassList in LoadPassList)
            {
                try
                {
                    string SingleData = SingleLoadPassList;

                    //最初にスペースが出てきたとこまでの文字列を切り取る。
                    Regex regex = new Regex("(^\\S*)", RegexOptions.IgnoreCase);
                    Match FristWord = regex.Match(SingleData);
                    string FristWords = FristWord.ToString();
                    SingleData = Regex.Replace(SingleData, "(^\\S*)", "");
                    SingleData = Regex.Replace(SingleData, "(^\\s*)", "");

                    //次にスペースが出てきたとこまでの文字列を切り取る。
                    Match SecondWord = regex.Match(SingleData);
                    string SecondWords = SecondWord.ToString();
                    SingleData = Regex.Replace(SingleData, "(^\\S*)", "");
                    SingleData = Regex.Replace(SingleData, "(^\\s*)", "");

                    //残りの文字列を切り取る。
                    string LastWords = SingleData;

                    // SearchType is "Add", "Search" or empty, as chosen by the caller from
                    // AddFolderMode_Combo.
                    InFolder_UpDateAndAdd_func(ref FristWords, ref SecondWords, ref LastWords, ref SearchType);
                }
                catch
                {
                    PlayLogIndex_List.Items.Insert(0, "指定されたフォルダが存在しませんでした");
                }
            }

            // Optimizing the path list and redoing the layout happen once after all entries;
            // DelFolderMode_UpDateBtn_Click gets both through its call here and repeats them at
            // its own end.
            OptimizeLocalPathListBox_Func();

            string LayoutType = "Loading";
            LocalPreset_LayoutEdit_func(ref LayoutType);
        }

        //検索モードの設定処理を実行
        //フォルダ追加モード,フォルダ内検索モード
        private void AddFolderMode_UpDateBtn_Click(object sender, RoutedEventArgs e)
        {
            string SearchType = "";
            if (AddFolderMode_Combo.Text == "フォルダ追加モード") { SearchType = "Add"; }
            else if (AddFolderMode_Combo.Text == "フォルダ内検索モード") { SearchType = "Search"; }

            AddFolderMode_UpDateBtn_func(ref SearchType);

            // Here the preset is marked unsaved only after the update pass has run.
            NOT_SAVE_PRESET();
        }

        //    ソートリストに追加
        private void AddLoadFolderSetting_Btn_Click(object sender, RoutedEventArgs e)
        {
            string mypath = inputSearchPass_text.Text;

            // If the text begins or ends with a double quote, Replace removes every double quote
            // in it, wherever it stands.
            if (mypath.StartsWith("\"")) { mypath = mypath.Replace("\"", ""); }
            if (mypath.EndsWith("\"")) { mypath = mypath.Replace("\"", ""); }

            // An empty group number defaults to 1 and is written back to the combo.
            if (AddFolderMode_GroupNum_combo.Text == "") { AddFolderMode_GroupNum_combo.Text = "1"; }

            string mynum = AddFolderMode_GroupNum_combo.Text;
            string myfilter = AddFolderMode_0Comp.Text;

            // Parts are joined by two spaces; the update and delete handlers split on the first
            // two whitespace runs, so the group number and filter must hold no spaces while the
            // path may.
            string mycache = mynum + "  " + myfilter + "  " + mypath;

            string GridNameEdit_ST = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel GridNameEdit_GET = (WrapPanel)PictureWrap.FindName(GridNameEdit_ST);
            string StackNameEdit = LoadPresetList.Text + "____l_TittleSub_l____";
            StackPanel StackNameEdit_GET = (StackPanel)GridNameEdit_GET.FindName(StackNameEdit);
            string ComboNameEdit = LoadPresetList.Text + "____l_tFpassT_l____";
            // The same entry also goes into this preset's own combo, found by name inside its
            // title sub stack.
            ComboBox ComboNameEdit_GET = (ComboBox)StackNameEdit_GET.FindName(ComboNameEdit);

            bool equalcheck = false;
            string[] LoadPassListAll = LoadingPassList_Combo.Items.Cast<String>().ToArray();
            foreach (String LoadPassLists in LoadPassListAll)
            {
                // Duplicates are found by exact string equality, so the same path with another
                // group or filter counts as a new entry.
                if (LoadPassLists == mycache) { equalcheck = true; }
            }

            if (equalcheck == false)
            {
                // The entry is added to both lists, and the preset marked unsaved, only when it is
                // new.
                LoadingPassList_Combo.Items.Add(mycache);
                ComboNameEdit_GET.Items.Add(mycache);
                NOT_SAVE_PRESET();
            }
            else if (equalcheck == true) { MessageBox.Show("もうすでに追加されてます"); }
        }

        //編集画面の検索モード内の掛け算部分のItem設定
        private void AddFolderMode_0Comp_Initialized(object sender, EventArgs e)
        {
            // These texts become the second part of each entry built by
            // AddLoadFolderSetting_Btn_Click.
            AddFolderMode_0Comp.Items.Add("ALL");
            AddFolderMode_0Comp.Items.Add("2の倍数");
            AddFolderMode_0Comp.Items.Add("3の倍数");
            AddFolderMode_0Comp.Items.Add("4の倍数");
            AddFolderMode_0Comp.Items.Add("5の倍数");
            AddFolderMode_0Comp.Items.Add("6の倍数");
            AddFolderMode_0Comp.Items.Add("7の倍数");
            AddFolderMode_0Comp.Items.Add("8の倍数");
            AddFolderMode_0Comp.Items.Add("9の倍数");
            AddFolderMode_0Comp.Items.Add("10の倍数");
            AddFolderMode_0Comp.Items.Add("15の倍数");
            AddFolderMode_0Comp.Items.Add("20の倍数");
            AddFolderMode_0Comp.Items.Add("25の倍数");
            AddFolderMode_0Comp.Items.Add("30の倍数");

            // Index 0 makes ALL the default filter.
            AddFolderMode_0Comp.SelectedIndex = 0;
        }

        //ファイル追加メニュー画面のパス, グループ関する変更用のライブラリで、クリップボードの読み込み
        private void AddClipPathParst_Btn_Click(object sender, RoutedEventArgs e)
        {
            // Sets the flag that LoadingPassList_comboGL_LostFocus reads to reopen the drop-down.
            Closed_EditPathMenue.Uid = "Open";

            if (Clipboard.ContainsText())
            {
                Console.WriteLine(Clipboard.GetText());
            }

            // The text is read again whether or not the ContainsText check above passed.
            string tem_string = Clipboard.GetText();

            // As in AddLoadFolderSetting_Btn_Click, a leading or trailing quote causes every
            // double quote to be removed.
            if (tem_string.StartsWith("\"")) { tem_string = tem_string.Replace("\"", ""); }

            if (tem_string.EndsWith("\"")) { tem_string = tem_string.Replace("\"", ""); }

            inputSearchPass_text.Text = tem_string;
        }

        //フォルダ追加メニュー内の、編集するプリセットのコンボボックスを変更したとき
        private void LoadingPassList_comboGL_LostFocus(object sender, RoutedEventArgs e)
        {
            //現在のList設定を取得して整合性チェック
            string nameEditSTring = LoadPresetList.Text + "____l_Image_l____";

            //GridNameを作る
            string GridNameEdit = Regex.Replace(nameEditSTring, "____l_Image_l____", "____l_Grid_l____");
            WrapPanel GridNameEdit_get = (WrapPanel)PictureWrap.FindName(GridNameEdit);

            //PassNameを作る
            string PassNameEdit = Regex.Replace(nameEditSTring, "____l_Image_l____", "____l_Pass_l____");
            TextBox PassNameEdit_get = (TextBox)PictureWrap.FindName(PassNameEdit);

            //GNameを作る
            string GNameEdit = Regex.Replace(nameEditSTring, "____l_Image_l____", "____l_Gcombo_l____");
            ComboBox GNameEdit_get = (ComboBox)PictureWrap.FindName(GNameEdit);

            // The group number list is rebuilt only when its count differs from PluMinCombo's, to
            // hold 1 through that count. With 3 items in PluMinCombo it gets 1, 2 and 3 and the
            // loop stops when num3 reaches 4; with none it stays empty.
            int num0 = PluMinCombo.Items.Count;
            int num1 = AddFolderMode_GroupNum_combo.Items.Count;

            if (num0 != num1)
            {
                AddFolderMode_GroupNum_combo.Items.Clear();
                int num2 = PluMinCombo.Items.Count;
                int num3 = 1;
                while (true)
                {
                    if (num2 + 1 == num3)
                    {
                        break;
                    }
                    else
                    {
                        // Items are added as int values, while AddLoadFolderSetting_Btn_Click
                        // reads the choice back through Text.
                        AddFolderMode_GroupNum_combo.Items.Add(num3);
                        num3 = num3 + 1;
                    }
                }
            }

            // Selection returns to the first item each time focus leaves the combo.
            LoadingPassList_comboGL.SelectedIndex = 0;

            // Uid carries the flag: Open reopens the drop-down, Close keeps it shut, and any other
            // value leaves it as it is.
            if (Closed_EditPathMenue.Uid == "Open") { LoadingPassList_comboGL.IsDropDownOpen = true; }
            else if (Closed_EditPathMenue.Uid == "Close") { LoadingPassList_comboGL.IsDropDownOpen = false; }
        }

        //フォルダ追加メニューを開いた時
        private void LoadingPassList_comboGL_DropDownOpened(object sender, EventArgs e)
        {
            // Opening the drop-down sets the flag so a later focus loss reopens it.
            Closed_EditPathMenue.Uid = "Open";
        }

        //フォルダ追加メニューを、編集するプリセットを変更したときの処理
        private void Clicked_EditPath_TypeUp_Click(object sender, RoutedEventArgs e)
        {
            // Click is raised after the toggle has changed IsChecked, so true means this mode was
            // just turned on and the other four are cleared; false means the active mode was
            // clicked again, and it is rechecked so one of the five modes stays selected.
            if (Clicked_EditPath_TypeUp.IsChecked == true)
            {
                Clicked_EditPath_TypeReEdit.IsChecked = false;
                Clicked_EditPath_TypeDown.IsChecked = false;
                Clicked_EditPath_TypeInsert.IsChecked = false;
                Clicked_EditPath_TypeDelete.IsChecked = false;
            }
            else
            {
                Clicked_EditPath_TypeUp.IsChecked = true;
            }
        }

        private void Clicked_EditPath_TypeDown_Click(object sender, RoutedEventArgs e)
        {
            // Same exclusive-choice rule as TypeUp, applied to the Down mode.
            if (Clicked_EditPath_TypeDown.IsChecked == true)
            {
                Clicked_EditPath_TypeReEdit.IsChecked = false;
                Clicked_EditPath_TypeUp.IsChecked = false;
                Clicked_EditPath_TypeInsert.IsChecked = false;
                Clicked_EditPath_TypeDelete.IsChecked = false;
            }
            else
            {
                Clicked_EditPath_TypeDown.IsChecked = true;
            }
        }

        private void Clicked_EditPath_TypeReEdit_Click(object sender, RoutedEventArgs e)
        {
            // Same exclusive-choice rule, applied to the ReEdit mode.
            if (Clicked_EditPath_TypeReEdit.IsChecked == true)
            {
                Clicked_EditPath_TypeUp.IsChecked = false;
                Clicked_EditPath_TypeDown.IsChecked = false;
                Clicked_EditPath_TypeInsert.IsChecked = false;
                Clicked_EditPath_TypeDelete.IsChecked = false;
            }
            else
            {
                Clicked_EditPath_TypeReEdit.IsChecked = true;
            }
        }

        private void Clicked_EditPath_TypeInsert_Click(object sender, RoutedEventArgs e)
        {
            // Same exclusive-choice rule, applied to the Insert mode.
            if (Clicked_EditPath_TypeInsert.IsChecked == true)
            {
                Clicked_EditPath_TypeUp.IsChecked = false;
                Clicked_EditPath_TypeDown.IsChecked = false;
                Clicked_EditPath_TypeReEdit.IsChecked = false;
                Clicked_EditPath_TypeDelete.IsChecked = false;
            }
            else
            {
                Clicked_EditPath_TypeInsert.IsChecked = true;
            }
        }

        private void Clicked_EditPath_TypeDelete_Click(object sender, RoutedEventArgs e)
        {
            // Same exclusive-choice rule, applied to the Delete mode.
            if (Clicked_EditPath_TypeDelete.IsChecked == true)
            {
                Clicked_EditPath_TypeUp.IsChecked = false;
                Clicked_EditPath_TypeDown.IsChecked = false;
                Clicked_EditPath_TypeReEdit.IsChecked = false;
                Clicked_EditPath_TypeInsert.IsChecked = false;
            }
            else
            {
                Clicked_EditPath_TypeDelete.IsChecked = true;
            }
        }

        //フォルダ追加メニューを閉じる
        private void Closed_EditPathMenue_Click(object sender, RoutedEventArgs e)
        {
            // Uid is set to Close before focus moves to PictureDock, so
            // LoadingPassList_comboGL_LostFocus, when raised, keeps the drop-down shut instead of
            // reopening it.
            LoadingPassList_comboGL.SelectedIndex = 0;

            Closed_EditPathMenue.Uid = "Close";
            LoadingPassList_comboGL.IsDropDownOpen = false;
            Keyboard.Focus(PictureDock);
        }

        //フォルダ設定ページの１つ目のPassの名前と
        //２つめ以降のPassの名前と
        //それぞれ設定できるまでの個数を参照して、番号名の整合性を付ける関数
        private void AutoIndexName_Btn_Click(object sender, RoutedEventArgs e)
        {
            string GridNameEdit_ST = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel GridNameEdit_ST_get = (WrapPanel)PictureWrap.FindName(GridNameEdit_ST);
            string StackNameEdit = LoadPresetList.Text + "____l_TittleStack_l____";
            StackPanel StackNameEdit_GET = (StackPanel)GridNameEdit_ST_get.FindName(StackNameEdit);

            string PLTextNameEdit = LoadPresetList.Text + "____l_PLtext_l____";
            TextBox PLTextNameEdit_TB = (TextBox)StackNameEdit_GET.FindName(PLTextNameEdit);
            string TPTextNameEdit = LoadPresetList.Text + "____l_TPtext_l____";
            TextBox TPTextNameEdit_TB = (TextBox)StackNameEdit_GET.FindName(TPTextNameEdit);

            // int.Parse throws on a non-numeric count, and nothing in this handler catches it.
            int PictureNumMax = int.Parse(TPTextNameEdit_TB.Text);

            string PicNameText = PLTextNameEdit_TB.Text;

            int PictureNum = 1;
            // Calls IndexNameAutoSetting_func once per picture from 1 to the count: with 3 it
            // handles ____l_Pass_l____1 to ____l_Pass_l____3 and stops when PictureNum reaches 4;
            // with 0 it calls nothing.
            while (true)
            {
                if (PictureNumMax + 1 == PictureNum) { break; }
                else
                {
                    string PassNameEdit = LoadPresetList.Text + "____l_Pass_l____" + PictureNum;

                    IndexNameAutoSetting_func(ref PassNameEdit);

                    PictureNum = PictureNum + 1;
                }
            }
        }
    }
}
