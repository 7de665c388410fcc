/*
 * Handles the main window's settings screen: adding local-preset launch lines to macro text files,
 * jumping the picture view to a named group, registering external programs, scrolling helpers, and
 * saving window and system settings. Files live under MM\SysF relative to the current working
 * directory and are read and written as Shift_JIS. Named group panels are found through
 * PictureWrap.FindName, using the selected preset text plus a fixed suffix such as
 * "____l_GroupGrid_l____". External programs are kept as full .exe paths in ExternalSoft_ListCombo
 * and shown in the three open-software combos under a "folder.file" label. Edits call
 * SystemSetUpNotSaveInfo_CommonFunc to turn the save button red; only SystemSetUpSave_CommonFunc
 * writes the settings files and turns it blue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Microsoft.VisualBasic;
using System.Diagnostics;//処理高速化 Stopwatch 構文：Stopwatch st = Stopwatch.StartNew();
using System.Threading;//短縮処理高速化 Thread.Sleep(x)::x/1000秒 スレッド使う時に　名称を　using に入れる


namespace Pix_Lunch
{
    public partial class MainWindow : Window
    {
        #region マクロ機能
        /// <summary>
        /// Macro_LPpreset_AddMacroItem_func
        /// 同じ項目が追加又は重複されないように設定
        /// </summary>
        //マクロ式設定 ボタンのクリックイベント
        public void Macro_LPpreset_AddMacroItem_func()
        {
            // The pattern captures the leading run of non-whitespace characters, which is the
            // preset name that starts each stored macro line; for "Alpha   標準 ..." the match is
            // "Alpha".
            Regex pat = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);

            string addMacroTittle = Macro_LPpreset__MacroTittle_Cmd.Text;
            // The list box is emptied first so that, after the read below, it holds exactly the
            // file's lines and nothing from an earlier call.
            Macro_LPpreset_Result_ListBox.Items.Clear();//膨れ防止


            string AppDirectory = Environment.CurrentDirectory;

            // The path is built from Environment.CurrentDirectory, so it depends on the working
            // directory the program was started in. A title "Boot1" gives
            // "<cwd>\MM\SysF\BootMacro\Boot1.txt".
            string filename = AppDirectory + "\\MM\\SysF\\BootMacro\\" + addMacroTittle + ".txt";

            List<string> List_Always_FileName = new List<string>();

            //マクロは新規作成ボタンで作る、ファイルの無いマクロには追加しない
            if (!File.Exists(filename))
            {
                // This returns before any file is created, so items are only ever added to macros
                // that already exist; the list box stays empty after the Clear above.
                PlayLogIndex_List.Items.Insert(0, "マクロが存在しません、新規作成してください");//loglistに情報を残す
                return;
            }
            //リストボックスに追加するマクロファイルを取得する
            StreamReader addMacroList = new StreamReader(filename, Encoding.GetEncoding("shift_jis"));
            string strLine_item = "";
            // Each line goes both to the visible list and to the counting list, so the count below
            // includes blank lines as well.
            while ((strLine_item = addMacroList.ReadLine()) != null)
            {
                Macro_LPpreset_Result_ListBox.Items.Add(strLine_item);
                List_Always_FileName.Add(strLine_item);
            }
            addMacroList.Close();
            //取得した取得件数
            var macroLineCount = List_Always_FileName.Count;


            //最大10個まで設定可能、10以上はメッセージを出す
            string LPpresetName = Macro_LPpreset__LPpresetName_Cmd.Text;//ローカルプリセットの名前
            string DefaultOrThumb = Macro_LPpreset__DefaultOrThumb_cmd.Text;//標準・小・中・大 ((MainLC))
            string RevOrNormal = Macro_LPpreset__RevOrNormal_cmd.Text;//画像の色反転or通常の配列
            double ThumbSizeSlidaer = Macro_LPpreset__ThumbSize_Slider.Value;//(MesLC)Picturesthumbの変更
            string ThumbSize = ThumbSizeSlidaer + "倍";//Slider.Valueで得た数値に<倍>をつけて表記
            string SortType = Macro_LPpreset__SortType_Cmd.Text;//並び替えタイプ
            string SrType = Macro_LPpreset__SearchType_Cmd.Text;//検索タイプ

            //リストボックスに追加
            string macrolpp_info;

            // With "変更なし" the layout and size fields are replaced by fixed placeholder labels.
            // Both branches join the same six fields with three spaces, so the name is always the
            // first whitespace-free token that the regex above extracts.
            if (RevOrNormal == "変更なし")
            {
                ThumbSize = "指定倍率";
                DefaultOrThumb = "指定レイアウト";
                macrolpp_info = LPpresetName + "   " + DefaultOrThumb + "   " + RevOrNormal + "   " + ThumbSize + "   " + SortType + "   " + SrType;
            }
            else
            {
                macrolpp_info = LPpresetName + "   " + DefaultOrThumb + "   " + RevOrNormal + "   " + ThumbSize + "   " + SortType + "   " + SrType;
            }
            //--------------------------------------------------------------------------------------
            if (LPpresetName == "")
            {
                // Nothing is added or written when the preset name is empty; only a log line
                // appears.
                PlayLogIndex_List.Items.Insert(0, "プリセット名が入力されてません");//loglistに情報を残す
            }
            else
            {

                //10プリセットまで作成可能
                if (macroLineCount >= 10)
                {
                    PlayLogIndex_List.Items.Insert(0, "ローカルプリセットの最大起動数は10までです");//loglistに情報を残す
                }
                else
                {
                    int judge_ok = 0;//同じ名前が含まれる数

                    // The list box was just loaded from the file, so this duplicate scan checks
                    // the name against every preset already stored in the macro.
                    string[] MacroLPpreetListBoxItemsArray = Macro_LPpreset_Result_ListBox.Items.Cast<string>().ToArray();
                    foreach (string valData in MacroLPpreetListBoxItemsArray)
                    {
                        Match m = pat.Match(valData);//ローカルプリセット名を取り出す

                        // Concatenating the Match with "" yields its matched text, so this
                        // compares the new name with the first token of the stored line.
                        if (LPpresetName == m + "")//Matchを文字列にして比較する
                        {
                            judge_ok++;
                        }
                    }




                    //同名が無い場合は追加して下に置く
                    if (judge_ok == 0)
                    {

                        //遷移先リストボックスにローカルプリセット＝LPpreset１つ追加
                        Macro_LPpreset_Result_ListBox.Items.Add(macrolpp_info);

                        //ファイル作成部分
                        string AppDirectory_2 = Environment.CurrentDirectory;
                        string fileName_2 = AppDirectory_2 + "\\MM\\SysF\\BootMacro";

                        //ファイルに文字で下から順にリストボックスに追加と同じように書き入れる
                        StreamWriter writeTextMacroList = new StreamWriter(fileName_2 + "\\" + Macro_LPpreset__MacroTittle_Cmd.Text + ".txt", false, Encoding.GetEncoding("shift_jis"));//ファイル作成と書く内容の削除
                        writeTextMacroList.Write("");
                        string[] DataGridItemsArray_after = Macro_LPpreset_Result_ListBox.Items.Cast<string>().ToArray();
                        foreach (string val in DataGridItemsArray_after)
                        {
                            writeTextMacroList.WriteLine(val);
                        }
                        writeTextMacroList.Close();

                    }
                    else if (judge_ok >= 1)
                    {
                        PlayLogIndex_List.Items.Insert(0, "既にLPプリセットが追加されてます");//loglistに情報を残す
                    }


                }

            }

        }

        //起動項目作成ボタンのクリックイベント
        private void Macro_LPpreset_AddMacroItem_Btn_Click(object sender, RoutedEventArgs e)
        {
            // The button handler only delegates, so the same add logic can also be called directly
            // as a public method.
            Macro_LPpreset_AddMacroItem_func();
        }
        #endregion マクロ式設定

        //リストサイズ移動修正。
        private void Edit_ManyLPpreset_Jump_Btn_Click(object sender, RoutedEventArgs e)
        {

            // The offset before the jump is kept so it can be compared with the selected group's
            // position. That comparison tells whether the view is already sitting on that group.
            double OldscrollBC = PictureDock.VerticalOffset;
            PlayLogIndex_List.Items.Insert(0, "レイアウトサイズに時間が掛かっています、少し時間を置いてから再実行してください");//loglistに情報を残す
            // The view is reset to the top before measuring. From there, TranslatePoint's Y for a
            // group equals its distance from the top of the content, which is the offset
            // ScrollToVerticalOffset needs.
            PictureDock.ScrollToVerticalOffset(0);
            DoEvents();

            string labelName = Edit_ManyLPpreset_Select.Text;//summary_height_QtyEdit
            string MainGridName = labelName + "____l_GroupGrid_l____";
            // The panel is located by its composed name. If no element has that name, FindName
            // yields null and the following FindName call throws.
            WrapPanel MainGrid = (WrapPanel)PictureWrap.FindName(MainGridName);
            string StackName = Edit_ManyLPpreset_Select.Text + "____l_TittleStack_l____";
            StackPanel mesStackP = (StackPanel)MainGrid.FindName(StackName);
            string TextName = Edit_ManyLPpreset_Select.Text + "____l_TPtext_l____";
            TextBox mestextBox = (TextBox)mesStackP.FindName(TextName);

            double ScrollSet0 = -1;
            double MainTop = MainGrid.TranslatePoint(new Point(0, 0), PictureDock).Y;
            // The measured top is passed through MyRoundOff_A.setRoundOff before comparing, so it can
            // match the rounded offset read earlier.
            ScrollSet0 = MyRoundOff_A.setRoundOff(MainTop);



            // Equal values mean the view is already at the selected group, so this branch advances
            // to the next group instead of scrolling to the same place again.
            if (OldscrollBC == ScrollSet0)
            {

                PictureDock.ScrollToVerticalOffset(OldscrollBC);
                OldscrollBC = PictureDock.VerticalOffset;
                // The view returns to the top before the next group is measured, for the same
                // reason as the reset above.
                PictureDock.ScrollToVerticalOffset(0);
                
                int count = Edit_ManyLPpreset_Select.Items.Count;//下限値取得
                int selInt = Edit_ManyLPpreset_Select.SelectedIndex;
                // The selection wraps around. With 5 items, index 2 moves to 3, and index 4 (the
                // last) moves back to 0.
                if (count - 1 <= selInt)
                {
                    Edit_ManyLPpreset_Select.SelectedIndex = 0;
                }
                else
                {
                    Edit_ManyLPpreset_Select.SelectedIndex = selInt + 1;
                }


                // The text is read again after SelectedIndex changes, so the name lookup below
                // uses the newly selected group.
                labelName = Edit_ManyLPpreset_Select.Text;//summary_height_QtyEdit
                string MainGridName2 = labelName + "____l_GroupGrid_l____";
                WrapPanel MainGrid2 = (WrapPanel)PictureWrap.FindName(MainGridName2);
                double ScrollSet1 = -1;
                double MainTop2 = MainGrid2.TranslatePoint(new Point(0, 0), PictureDock).Y;
                ScrollSet1 = MyRoundOff_A.setRoundOff(MainTop2);


                int var_repeat = 0;
                if (ScrollSet1 == -1)
                {
                    if (var_repeat == 50)
                    {
                        System.Threading.Thread.Sleep(100);
                        var_repeat = var_repeat + 1;
                    }
                    else
                    {
                        PlayLogIndex_List.Items.Insert(0, "レイアウトサイズ取得に時間がかかっています、少し時間をおいてから再度実行してください");//loglistに情報を残す
                    }
                }
                else
                {
                    // The view jumps to the next group's measured top.
                    PictureDock.ScrollToVerticalOffset(ScrollSet1);
                }




            }



            
            else
            {
                int var_repeat = 0;
                if (ScrollSet0 == -1)
                {
                    if (var_repeat == 50)
                    {
                        System.Threading.Thread.Sleep(100);
                        var_repeat = var_repeat + 1;
                    }
                    else
                    {
                        PlayLogIndex_List.Items.Insert(0, "レイアウトサイズ取得に時間がかかっています、少し時間をおいてから再度実行してください");//loglistに情報を残す
                    }
                }
                else
                {
                    // The view was not already at the selected group, so it jumps to that group's
                    // top.
                    PictureDock.ScrollToVerticalOffset(ScrollSet0);
                }
            }

            // The logged number is the first measured position, ScrollSet0, even when the view was
            // moved to the next group instead.
            PlayLogIndex_List.Items.Insert(0, "取得＆移動完了( " + ScrollSet0 + " )");//loglistに情報を残す
            DoEvents();
            System.GC.Collect();//ガベージコレクト
        }

        #region システム設定
 
        /// <summary>
        /// (SysF)外部ソフト指定　削除ボタン
        /// </summary>
        private void ExternalSoft_DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // The combo's text is the full .exe path, exactly as it was stored when the program
            // was added.
            string Pass = ExternalSoft_ListCombo.Text;
            if (Pass == "") return;
            var result = MessageBox.Show("外部ソフト  [  " + Pass + "  ]  を登録除外しますか？", "確認画面", MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                ExternalSoft_ListCombo.Items.Remove(Pass);

                //開くソフト一括設定にも反映
                string PassEdit = System.IO.Path.GetFileNameWithoutExtension(Pass);
                // The label must be derived exactly as in the add handler and the LostFocus
                // handlers, or the matching entries are not found. For "C:\Tools\Viewer\view.exe"
                // the parent folder is "C:\Tools\Viewer" and the label is "Viewer.view".
                // GetFileNameWithoutExtension also cuts a folder name at its last dot, so "My.App"
                // becomes "My".
                var parentDire = System.IO.Directory.GetParent(Pass);
                string strippendPass = System.IO.Path.GetFileNameWithoutExtension(parentDire + "");
                PassEdit = strippendPass + "." + PassEdit;

                // The same label is removed from all three open-software combos so they stay in
                // step with the registered list.
                LocalOpenSoftSet_Combo1.Items.Remove(PassEdit);
                LocalOpenSoftSet_Combo2.Items.Remove(PassEdit);
                LocalOpenSoftSet_Combo3.Items.Remove(PassEdit);

                //ロード動作画面を最下部に設定
                LoadingPassList_Combo.SelectedIndex = LoadingPassList_Combo.Items.Count - 1;

                // Removal only changes the on-screen lists and marks the settings as unsaved.
                // EXsoft_List.txt is rewritten only by SystemSetUpSave_CommonFunc.
                SystemSetUpNotSaveInfo_CommonFunc();
            }
            else if (result == MessageBoxResult.No)
            {

            }
        }

        //(SysF)外部ソフト指定　追加ボタン
        private void ExternalSoft_AddButton_Click(object sender, RoutedEventArgs e)
        {
            //コピー確認
            if (Clipboard.ContainsText())
            {
                Console.WriteLine(Clipboard.GetText());
            }

            // The path is taken from the clipboard. When the clipboard holds no text, the empty
            // result has no extension and is refused below.
            string CopyPass = Clipboard.GetText();

            //パスの前後に"があったら消す
            if (CopyPass.StartsWith("\""))
                CopyPass = CopyPass.Replace("\"", "");

            if (CopyPass.EndsWith("\""))
                CopyPass = CopyPass.Replace("\"", "");



            var extension = Path.GetExtension(CopyPass);
            // The comparison is exact and case-sensitive, so a path ending in ".EXE" is refused.
            if (extension != ".exe")//.exe以外は登録しない
            {
                MessageBox.Show("パスがソフトではありません");
            }

            else if (extension == ".exe")
            {
                var result = MessageBox.Show("外部ソフト  [  " + CopyPass + "  ]  を追加しますか", "確認画面", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    //ソフト一覧に表示の全ての名前を読み込み
                    List<string> dblist = new List<string>();
                    string[] exSoftItemsArray = ExternalSoft_ListCombo.Items.Cast<string>().ToArray();
                    foreach (string valData in exSoftItemsArray)
                    {
                        dblist.Add(valData);
                    }

                    //コピーしたパスがリストに含まれていないか検索
                    bool Judgebool = false;
                    // Duplicates are detected by exact string equality on the full path, so paths
                    // that differ only in letter case are both accepted.
                    foreach (string check in dblist)
                    {
                        if (CopyPass == check)
                        {
                            Judgebool = true;
                        }
                        else { }
                    }

                    //含まれていなかった場合
                    if (Judgebool == false)
                    {
                        //(SysF)外部登録ソフト、表示リストに
                        ExternalSoft_ListCombo.Items.Add(CopyPass);

                        //開くソフト一括設定にも反映
                        string PassEdit = System.IO.Path.GetFileNameWithoutExtension(CopyPass);
                        // The label is built with the same "parent folder.file name" rule used
                        // when deleting, so a later delete can find it.
                        var parentDire = System.IO.Directory.GetParent(CopyPass);
                        string strippendPass = System.IO.Path.GetFileNameWithoutExtension(parentDire + "");
                        PassEdit = strippendPass + "." + PassEdit;

                        LocalOpenSoftSet_Combo1.Items.Add(PassEdit);
                        LocalOpenSoftSet_Combo2.Items.Add(PassEdit);
                        LocalOpenSoftSet_Combo3.Items.Add(PassEdit);

                        //ロード動作画面を最下部に設定
                        LoadingPassList_Combo.SelectedIndex = LoadingPassList_Combo.Items.Count - 1;

                        // Adding only updates the lists and marks the settings unsaved; nothing is
                        // written to disk here.
                        SystemSetUpNotSaveInfo_CommonFunc();
                    }
                    else if (Judgebool == true)
                    {
                        MessageBox.Show("既に登録済みです");
                    }
                }
                else if (result == MessageBoxResult.No)
                {

                }
            }
        }
        #endregion システム設定





        #region 開くソフト一括設定

        /// <summary>
        /// Each of the three LostFocus handlers reads one of the three combos and writes one of the
        /// three path boxes, then rebuilds the current preset's software combo from all three boxes
        /// in order 1, 2, 3. They differ only in which combo they read and which box they write.
        /// </summary>
        private void LocalOpenSoftSet_Combo1_LostFocus(object sender, RoutedEventArgs e)
        {
            string labelname = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel MainGrid = (WrapPanel)PictureWrap.FindName(labelname);
            string Substackname = LoadPresetList.Text + "____l_TittleSubSub_l____";
            StackPanel mesStackP = (StackPanel)MainGrid.FindName(Substackname);
            string softSetComboName = LoadPresetList.Text + "____l_LocalSoftSet_l____";


            // The per-preset combo is reached through two nested named lookups built from
            // LoadPresetList.Text. Any missing name makes a later member access throw.
            ComboBox softSetCombo = (ComboBox)mesStackP.FindName(softSetComboName);
            string label_slecbox = LocalOpenSoftSet_Combo1.Text;//何の設定をいじっているか


            string[] exars = ExternalSoft_ListCombo.Items.Cast<string>().ToArray();
            foreach (string vald in exars)
            {
                string exPP = System.IO.Path.GetFileNameWithoutExtension(vald);
                var parentDire = System.IO.Directory.GetParent(vald);
                string strippendPass = System.IO.Path.GetFileNameWithoutExtension(parentDire + "");
                exPP = strippendPass + "." + exPP;

                // The registered path whose derived label equals the chosen text is copied into
                // the box. If no label matches, nothing changes; if several match, the last one
                // wins.
                if (label_slecbox == exPP)
                {
                    LocalOpenSoftSet_Txt1.Text = vald;
                    softSetCombo.Items.Clear();
                    softSetCombo.Items.Add(LocalOpenSoftSet_Txt1.Text);
                    softSetCombo.Items.Add(LocalOpenSoftSet_Txt2.Text);
                    softSetCombo.Items.Add(LocalOpenSoftSet_Txt3.Text);
                }
            }
        }

        /// <summary>
        /// Same steps as the first handler, but this reads the second combo and fills the second
        /// path box.
        /// </summary>
        private void LocalOpenSoftSet_Combo2_LostFocus(object sender, RoutedEventArgs e)
        {
            string labelname = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel MainGrid = (WrapPanel)PictureWrap.FindName(labelname);
            string Substackname = LoadPresetList.Text + "____l_TittleSubSub_l____";
            StackPanel mesStackP = (StackPanel)MainGrid.FindName(Substackname);
            string softSetComboName = LoadPresetList.Text + "____l_LocalSoftSet_l____";

            ComboBox softSetCombo = (ComboBox)mesStackP.FindName(softSetComboName);
            string label_slecbox = LocalOpenSoftSet_Combo2.Text;//何の設定をいじっているか


            string[] exars = ExternalSoft_ListCombo.Items.Cast<string>().ToArray();
            foreach (string vald in exars)
            {
                string exPP = System.IO.Path.GetFileNameWithoutExtension(vald);
                var parentDire = System.IO.Directory.GetParent(vald);
                string strippendPass = System.IO.Path.GetFileNameWithoutExtension(parentDire + "");
                exPP = strippendPass + "." + exPP;

                if (label_slecbox == exPP)
                {
                    LocalOpenSoftSet_Txt2.Text = vald;
                    softSetCombo.Items.Clear();
                    softSetCombo.Items.Add(LocalOpenSoftSet_Txt1.Text);
                    softSetCombo.Items.Add(LocalOpenSoftSet_Txt2.Text);
                    softSetCombo.Items.Add(LocalOpenSoftSet_Txt3.Text);
                }
            }
        }

        /// <summary>
        /// Same steps as the first handler, but this reads the third combo and fills the third path
        /// box.
        /// </summary>
        private void LocalOpenSoftSet_Combo3_LostFocus(object sender, RoutedEventArgs e)
        {
            string labelname = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel MainGrid = (WrapPanel)PictureWrap.FindName(labelname);
            string Substackname = LoadPresetList.Text + "____l_TittleSubSub_l____";
            StackPanel mesStackP = (StackPanel)MainGrid.FindName(Substackname);
            string softSetComboName = LoadPresetList.Text + "____l_LocalSoftSet_l____";


            ComboBox softSetCombo = (ComboBox)mesStackP.FindName(softSetComboName);
            string label_slecbox = LocalOpenSoftSet_Combo3.Text;//何の設定をいじっているか


            string[] exars = ExternalSoft_ListCombo.Items.Cast<string>().ToArray();
            foreach (string vald in exars)
            {
                string exPP = System.IO.Path.GetFileNameWithoutExtension(vald);
                var parentDire = System.IO.Directory.GetParent(vald);
                string strippendPass = System.IO.Path.GetFileNameWithoutExtension(parentDire + "");
                exPP = strippendPass + "." + exPP;

                if (label_slecbox == exPP)
                {
                    LocalOpenSoftSet_Txt3.Text = vald;
                    softSetCombo.Items.Clear();
                    softSetCombo.Items.Add(LocalOpenSoftSet_Txt1.Text);
                    softSetCombo.Items.Add(LocalOpenSoftSet_Txt2.Text);
                    softSetCombo.Items.Add(LocalOpenSoftSet_Txt3.Text);
                }
            }
        }
        #endregion



        #region プラグイン内情報編集エリア
        /// <summary>
        /// 登録・拡張子 編集欄
        /// </summary>
        private void UnLoadExtensionSet_txt_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
        #endregion プラグイン内情報編集設定



        #region ヘルプ・表示操作

        //ヘルプソフトを起動
        private void Boot_HelpSoft_Click(object sender, RoutedEventArgs e)
        {
            string AppDirectory = Environment.CurrentDirectory;
            // The helper program is started from the working directory. If the file is not there,
            // Process.Start throws.
            Process.Start(AppDirectory + "\\help__PixLunch.exe");
        }

        //全項目操作コンボを閉じる
        private void ALLItemsAction_ComboGroup__CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            // Resetting to index 0 before closing leaves the group combo on its first entry.
            ALLItemsAction_ComboGroup.SelectedIndex = 0;
            ALLItemsAction_ComboGroup.IsDropDownOpen = false;
        }

        //補足説明文をloglistに表示
        private void PropetyNum_Show_Btn_Click(object sender, RoutedEventArgs e)
        {
            string MainGridName = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel MainGrid = (WrapPanel)PictureWrap.FindName(MainGridName);
            string StackName = LoadPresetList.Text + "____l_TittleStack_l____";
            StackPanel mesStackP = (StackPanel)MainGrid.FindName(StackName);
            string PLTextName = LoadPresetList.Text + "____l_PLtext_l____";
            TextBox plTextBox = (TextBox)mesStackP.FindName(PLTextName);
            string IndTextName = LoadPresetList.Text + "____l_Indtext_l____";
            TextBox indTextBox = (TextBox)mesStackP.FindName(IndTextName);

            string headerText = "LP [  " + plTextBox.Text + "  ] の補足説明文";
            string infoText = headerText + "\n" + indTextBox.Text;
            PlayLogIndex_List.Items.Insert(0, infoText);//loglistに情報を残す

            //行数に合わせてloglistの高さを変える
            int lineCount = CountChar(infoText, '\n');
            // The log list height grows by 20 per counted character, plus 20. A count of 2 gives
            // 2*20+20 = 60.
            int listHeight = lineCount * 20 + 20;
            PlayLogIndex_List.Height = listHeight;
        }

        //Space:上・中・下を順に移動、F:少し下に移動
        private void PictureDock_KeyDown(object sender, KeyEventArgs e)
        {
            double nowOffset = PictureDock.VerticalOffset;
            double scrollHeight = PictureDock.ScrollableHeight;
            double halfOffset = scrollHeight / 2;
            // The midpoint is rounded, and .NET rounds halves to even. A ScrollableHeight of 1001
            // gives 500.5, which rounds to 500.
            halfOffset = Math.Round(halfOffset);

            if (e.Key == Key.Space)
            {
                // The offsets are compared as text, giving a cycle: top goes to the middle, the
                // exact rounded middle goes to the end, and any other position goes back to the
                // top. An offset left slightly off the midpoint by manual scrolling therefore
                // returns to the top.
                if (nowOffset.ToString() == "0")
                {
                    PictureDock.ScrollToVerticalOffset(halfOffset);
                }
                else if (nowOffset.ToString() == halfOffset.ToString())
                {
                    PictureDock.ScrollToEnd();
                }
                else
                {
                    PictureDock.ScrollToHome();
                }
            }
            else if (e.Key == Key.F)
            {
                // F moves a fixed 224 units down from the current offset.
                PictureDock.ScrollToVerticalOffset(nowOffset + 224);
            }
        }

        //レイアウト最上部に移動
        private void LayoutMove_Btn_Click(object sender, RoutedEventArgs e)
        {
            PictureDock.ScrollToVerticalOffset(0);
        }

        //上・中・下を順に移動
        private void LayoutMove_Loop_Btn_Click(object sender, RoutedEventArgs e)
        {
            double nowOffset = PictureDock.VerticalOffset;
            double scrollHeight = PictureDock.ScrollableHeight;
            double halfOffset = scrollHeight / 2;
            halfOffset = Math.Round(halfOffset);

            // Same top → middle → end → top cycle as the Space key, driven by the same text
            // comparison.
            if (nowOffset.ToString() == "0")
            {
                PictureDock.ScrollToVerticalOffset(halfOffset);
            }
            else if (nowOffset.ToString() == halfOffset.ToString())
            {
                PictureDock.ScrollToEnd();
            }
            else
            {
                PictureDock.ScrollToHome();
            }
        }
        #endregion



        #region ウィンドウ設定・システム設定保存

        //今のウィンドウ状態を取得（保存はしない）
        private void WindowOrFull_GetWindowLayout_Btn_Click(object sender, RoutedEventArgs e)
        {
            double winHeight = this.Height;
            double winWidth = this.Width;
            double winTop = Top;
            double winLeft = Left;
            string windowMode = "Window";

            // A null IsChecked matches neither branch and keeps the initial "Window".
            if (WindowOrFull_Check.IsChecked == false)
            {
                windowMode = "Window";
            }
            else if (WindowOrFull_Check.IsChecked == true)
            {
                windowMode = "Full";
            }

            // The layout string has the form "Mode  Height  Width  Top  Left" separated by two
            // spaces. This handler only fills the text box and marks the settings unsaved, even
            // though its log message reads the same as the saving handler's.
            WindowOrFull_WindowLayoutSet_Text.Text = windowMode + "  " + winHeight + "  " + winWidth + "  " + winTop + "  " + winLeft;
            PlayLogIndex_List.Items.Insert(0, "レイアウト状態  " + windowMode + "  " + winHeight + "  " + winWidth + "  " + winTop + "  " + winLeft + "  を保存しました");//loglistに情報を残す
            SystemSetUpNotSaveInfo_CommonFunc();
        }

        //常に最前面に表示
        private void WindowMode_AllwaysFront_Check_Click(object sender, RoutedEventArgs e)
        {
            // A null IsChecked leaves Topmost as it was.
            if (WindowMode_AllwaysFront_Check.IsChecked == true)
            {
                Topmost = true;
            }
            else if (WindowMode_AllwaysFront_Check.IsChecked == false)
            {
                Topmost = false;
            }
        }

        //ソフト再起動
        private void WindowMode_SoftWare_Reboot_Click(object sender, RoutedEventArgs e)
        {
            // Shutdown returns to this handler, so the lines after it still run and start a new
            // instance from the working directory.
            Application.Current.Shutdown();
            string AppDirectory = Environment.CurrentDirectory;
            Process.Start(AppDirectory + "\\Pix_Lunch.exe");
        }

        //システム設定と外部ソフト一覧をファイルに保存
        public void SystemSetUpSave_CommonFunc()
        {
            string AppDirectory = Environment.CurrentDirectory;
            string SetUpFileName = AppDirectory + "\\MM\\SysF\\SystemSetUp.txt";

            // The first writer only empties the file; the second then appends the four setting
            // lines to the emptied file.
            StreamWriter clearSetUp = new StreamWriter(SetUpFileName, false, Encoding.GetEncoding("shift_jis"));//書く内容の削除
            clearSetUp.Write("");
            clearSetUp.Close();

            StreamWriter writeSetUp = new StreamWriter(SetUpFileName, true, Encoding.GetEncoding("shift_jis"));
            // The lines are written in a fixed order: local setup count, group-tag check and
            // value, window layout, then macro check and value. Nullable checks are written as
            // "True", "False" or an empty string, joined to their value by two spaces.
            writeSetUp.WriteLine(OpenLocalSetupNum_Cmb.Text);
            writeSetUp.WriteLine(GroupTagList_BootSetUp_Check.IsChecked + "  " + GroupTagList_BootSetUp_Cmd.Text);
            writeSetUp.WriteLine(WindowOrFull_WindowLayoutSet_Text.Text);
            writeSetUp.WriteLine(MacroPreset_BootSetUp_Check.IsChecked + "  " + MacroPreset_BootSetUp_Cmd.Text);
            writeSetUp.Close();

            string ExSoftFileName = AppDirectory + "\\MM\\SysF\\EXsoft_List.txt";
            if (!File.Exists(ExSoftFileName))
            {
                // A missing list file is created first. Either writer throws if the MM\SysF folder
                // itself does not exist.
                StreamWriter createExSoft = new StreamWriter(ExSoftFileName);//ファイルが無ければ新規生成
                createExSoft.Close();
            }

            StreamWriter clearExSoft = new StreamWriter(ExSoftFileName, false, Encoding.GetEncoding("shift_jis"));
            clearExSoft.Write("");
            clearExSoft.Close();

            StreamWriter writeExSoft = new StreamWriter(ExSoftFileName, true, Encoding.GetEncoding("shift_jis"));
            // The registered full .exe paths are written one per line, in combo order.
            string[] ExSoftItemsArray = ExternalSoft_ListCombo.Items.Cast<string>().ToArray();
            foreach (string val in ExSoftItemsArray)
            {
                writeExSoft.WriteLine(val);
            }
            writeExSoft.Close();

            // Blue "Save 済" marks the state as saved; any later edit turns the button back to red.
            SystemSetup_Save_Btn.Content = "Save 済";
            SystemSetup_Save_Btn.Background = Brushes.DodgerBlue;
        }

        //未保存の状態を表示
        public void SystemSetUpNotSaveInfo_CommonFunc()
        {
            // Red "未 Save" signals changes that are not yet on disk; it is cleared only by
            // SystemSetUpSave_CommonFunc.
            SystemSetup_Save_Btn.Content = "未 Save";
            SystemSetup_Save_Btn.Background = Brushes.Crimson;
        }

        //今のウィンドウ状態を取得して保存
        private void WindowMode_SoftWare_SaveLayout_Click(object sender, RoutedEventArgs e)
        {
            // Same capture as the get-layout handler, but this one also writes the settings files
            // straight away.
            double winHeight = this.Height;
            double winWidth = this.Width;
            double winTop = Top;
            double winLeft = Left;
            string windowMode = "Window";

            if (WindowOrFull_Check.IsChecked == false)
            {
                windowMode = "Window";
            }
            else if (WindowOrFull_Check.IsChecked == true)
            {
                windowMode = "Full";
            }

            WindowOrFull_WindowLayoutSet_Text.Text = windowMode + "  " + winHeight + "  " + winWidth + "  " + winTop + "  " + winLeft;
            PlayLogIndex_List.Items.Insert(0, "レイアウト状態  " + windowMode + "  " + winHeight + "  " + winWidth + "  " + winTop + "  " + winLeft + "  を保存しました");//loglistに情報を残す
            SystemSetUpSave_CommonFunc();
        }

        private void GroupTagList_BootSetUp_Cmd_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the group-tag box saves the settings immediately instead of only marking
            // them unsaved.
            SystemSetUpSave_CommonFunc();
        }

        //読込済のローカルプリセットだけ表示
        private void LoadedLPpreset_OnlyShow_Btn_Click(object sender, RoutedEventArgs e)
        {
            Regex pat = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);

            string[] GroupItemsArray = Group_ListBox.Items.Cast<string>().ToArray();
            foreach (string groupName in GroupItemsArray)
            {
                Label groupLabel = (Label)PictureWrap.FindName(groupName + "____l_Label_l____");
                string labelText = groupLabel.Content + "";
                // The first token (the group name) and the whitespace after it are stripped, so
                // the match below picks the second token. "G1   読込済  ..." yields "読込済".
                labelText = Regex.Replace(labelText, @"(^\S*)", "");//先頭の名前を除く
                labelText = Regex.Replace(labelText, @"(^\s*)", "");
                Match m = pat.Match(labelText);

                WrapPanel groupGrid = (WrapPanel)PictureWrap.FindName(groupName + "____l_Grid_l____");
                // Only the two state words change visibility. A group with any other state keeps
                // whatever visibility it already had.
                if (m + "" == "未読込")
                {
                    groupGrid.Visibility = Visibility.Collapsed;
                }
                else if (m + "" == "読込済")
                {
                    groupGrid.Visibility = Visibility.Visible;
                }
            }
        }

        //システム設定を初期値に戻す
        private void DefaultSystemSetUp_Return_Btn_Click(object sender, RoutedEventArgs e)
        {
            // The defaults are applied only to the controls. The button turns red, and nothing is
            // written until a save.
            OpenLocalSetupNum_Cmb.Text = "3";
            WindowOrFull_WindowLayoutSet_Text.Text = "Window 768  1366  0  0";
            WindowOrFull_Check.IsChecked = false;
            GroupTagList_BootSetUp_Check.IsChecked = false;
            SystemSetUpNotSaveInfo_CommonFunc();
        }

        private void SystemSetup_Save_Btn_Click(object sender, RoutedEventArgs e)
        {
            SystemSetUpSave_CommonFunc();
        }

        //ウィンドウ・フル表示の切り替えをレイアウト設定に反映
        private void WindowOrFull_Check_Click(object sender, RoutedEventArgs e)
        {
            // The leading mode word is stripped and the rest, including its leading spaces, is
            // kept. "Window  768  1366  0  0" becomes "Full  768  1366  0  0" when checked.
            string layoutText = Regex.Replace(WindowOrFull_WindowLayoutSet_Text.Text, @"(^\S*)", "");

            if (WindowOrFull_Check.IsChecked == true)
            {
                layoutText = "Full" + layoutText;
            }
            else if (WindowOrFull_Check.IsChecked == false)
            {
                layoutText = "Window" + layoutText;
            }

            WindowOrFull_WindowLayoutSet_Text.Text = layoutText;
            SystemSetUpNotSaveInfo_CommonFunc();
        }

        private void GroupTagList_BootSetUp_Check_Click(object sender, RoutedEventArgs e)
        {
            // Toggling the check only marks the settings unsaved; the value is written on the next
            // save.
            SystemSetUpNotSaveInfo_CommonFunc();
        }

        private void MacroPreset_BootSetUp_Check_Click(object sender, RoutedEventArgs e)
        {
            // Toggling the check only marks the settings unsaved; the value is written on the next
            // save.
            SystemSetUpNotSaveInfo_CommonFunc();
        }
        #endregion

    }
}
