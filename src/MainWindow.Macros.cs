/*
 * Runs boot macros, which are plain-text files under MM\SysF\BootMacro in the current directory.
 * Each line of a macro names a saved LP preset, followed by whitespace-separated layout, reverse
 * mode, scale, sort mode, sort order and search settings. Macro_LPpreset_Load_func replays a
 * chosen macro line by line: it loads each preset and applies its layout, sort and filter through
 * other MainWindow methods, then switches the UI between one-page and many-page display. The
 * remaining handlers drive an editor dropdown. Picking a macro title fills
 * Macro_LPpreset_Result_ListBox with the file's raw lines, and a mode checkbox decides what a
 * click on a line does (move, delete, replace, or read back into the editors); any change rewrites
 * the whole file from the list. Creating and deleting macros keeps the file and the three combo
 * lists of macro names in step.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Microsoft.Win32;
using Microsoft;
using Microsoft.VisualBasic.FileIO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using System.Drawing.Imaging;
using System.Security.Principal;
using Media = System.Windows.Media;

namespace Pix_Lunch
{
    public partial class MainWindow : Window
    {
        #region マクロ登録一括ロード検査
        

        /// <summary>
        /// Applies the lines of the macro chosen in Macro_LPpreset_Load_Comb in file order, so each
        /// line's preset, sort and filter run after all earlier lines have finished.
        /// </summary>
        public void Macro_LPpreset_Load_func()
        {
            string targetMacro = Macro_LPpreset_Load_Comb.Text;

            //語尾取得
            Regex Inreg = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);

            // An empty selection loads nothing; only the DoEvents call and forced garbage
            // collection that also end a normal run take place.
            if (targetMacro == "")
            {
                DoEvents();
                System.GC.Collect();
                return;
            }

            //今回読み込む受け渡し用：LPアイテムのみを消去する機能。
            NowLoadedItemAllClear_func();

            //一括LPページ読み込み時には絶対にタグ選択モードを部分選択モードにしておく。
            MultiShowMode.IsChecked = true;
            // The "MultiplePicture" screen mode is applied before any line is read, so every
            // preset in the macro loads into multi-page display.
            string type = "MultiplePicture";
            ScreenModeChange_func(ref type);
            //LPオン
            PlayListGroup_Btn.Uid = "Off";


            // The macro name becomes the file name, MM\SysF\BootMacro\<name>.txt under the current
            // working directory; every handler below uses this same path.
            string FullPath = Environment.CurrentDirectory + @"\MM\SysF\" + @"BootMacro\" + targetMacro + @".txt";
            List<string> MacroListLines = new List<string>();

            //テキスト読み込み
            var Reader = new StreamReader(FullPath, System.Text.Encoding.GetEncoding("shift_jis"));

            string aLine = "";

            // The whole file is read as Shift_JIS into a list, and the reader is closed before any
            // line is applied to the UI.
            while ((aLine = Reader.ReadLine()) != null)
            {
                MacroListLines.Add(aLine);
            }
            Reader.Close();

            foreach (string Target in MacroListLines)
            {
                // Each line is split by peeling fields off the front. Inreg, (^\S*), captures the
                // leading run of non-space characters, then the two Replace calls drop that run
                // and the spaces after it. For "A 標準レイアウト 通常 1.5倍 ...", the first match is "A" and
                // TargetName becomes "標準レイアウト 通常 1.5倍 ...". Repeating this yields the seven fields
                // in order.
                string TargetName = Target;
                //フォルダTag名の取得
                Match MacroNaMatch = Inreg.Match(TargetName);
                // The ^ anchor only matches at the start of the string, so each Replace strips
                // just one leading run. A field missing at the end of a short line gives an empty
                // match rather than an error.
                TargetName = Regex.Replace(TargetName, @"(^\S*)", "");
                TargetName = Regex.Replace(TargetName, @"(^\s*)", "");//^の位置注意
                                                                       //前方同サイズ空白削除
                Match LayoutMatch = Inreg.Match(TargetName);
                TargetName = Regex.Replace(TargetName, @"(^\S*)", "");
                TargetName = Regex.Replace(TargetName, @"(^\s*)", "");

                // Third field: reverse mode, compared below against "変更なし".
                Match RevModeMatch = Inreg.Match(TargetName);
                TargetName = Regex.Replace(TargetName, @"(^\S*)", "");
                TargetName = Regex.Replace(TargetName, @"(^\s*)", "");

                // Fourth field: scale text such as "1.5倍", used only together with the reverse
                // mode.
                Match ScaleSizeMatch = Inreg.Match(TargetName);
                TargetName = Regex.Replace(TargetName, @"(^\S*)", "");
                TargetName = Regex.Replace(TargetName, @"(^\s*)", "");//^の位置注意
                                                                       //前方同サイズ空白削除

                Match SortModeMatch = Inreg.Match(TargetName);
                TargetName = Regex.Replace(TargetName, @"(^\S*)", "");
                TargetName = Regex.Replace(TargetName, @"(^\s*)", "");
                
                // Sixth field: sort order, one of the bracketed ascending or descending labels.
                Match SortOrderMatch = Inreg.Match(TargetName);
                TargetName = Regex.Replace(TargetName, @"(^\S*)", "");
                TargetName = Regex.Replace(TargetName, @"(^\s*)", "");
                
                // The seventh field is the last one read; any text after it on the line is
                // ignored.
                Match SearchTypeMatch = Inreg.Match(TargetName);

                // The preset name is stored in LoadPresetList.Text because the search branches
                // below copy it into InText. It is also inserted at index 0, so the list ends up
                // showing the macro's last line first.
                LoadPresetList.Text = MacroNaMatch.ToString();
                PicThumb_NotOrEnos_ListBox.Items.Insert(0, LoadPresetList.Text);
                string TargetMacroNa = MacroNaMatch.ToString();

                

                // PresetLoad_Func receives the name by ref; the layout, sort and search steps for
                // the same line run after it returns.
                PresetLoad_Func(ref TargetMacroNa);


                //変更なしでない場合は読み込み
                if (RevModeMatch.ToString() != "変更なし")
                {
                    // Builds "<mode> <scale>", for example "通常 1.5倍", in LayoutScaleEdit_txt; the
                    // text is in place before LocalPreset_LayoutEdit_func runs with "Now".
                    LayoutScaleEdit_txt.Text = RevModeMatch.ToString() + " " + ScaleSizeMatch.ToString();

                    string ValueScaleCalc = "Now";
                    LocalPreset_LayoutEdit_func(ref ValueScaleCalc);

                    // The layout field is applied only inside this branch, so a line whose reverse
                    // mode is "変更なし" keeps the existing layout as well as the existing scale.
                    Thumb_OnlyOrAll_ChangeLayout.Content = LayoutMatch.ToString();
                    LPitem_All_ImageOnlyLayout();
                }

                // Any sort-order text other than the two bracketed labels leaves Reverse false,
                // that is, ascending.
                bool Reverse = false;

                ////ソート系
                if (SortOrderMatch.ToString() == "(昇順)")
                {
                    Reverse = false;
                }
                else if (SortOrderMatch.ToString() == "(降順)")
                {
                    Reverse = true;
                }
                // Each recognised sort label maps to a key that is passed to LocalItemsSort_func
                // together with Reverse. "ソートしない" and any unrecognised label skip sorting
                // entirely.
                string sortTypes = null;
                if (SortModeMatch.ToString() == "ソートしない" ){
                }
                else if (SortModeMatch.ToString() == "グループ順ソート"){
                    sortTypes = "GroupSort";
                    LocalItemsSort_func(ref sortTypes, ref Reverse);
                }
                else if (SortModeMatch.ToString() == "名前順ソート"){
                    sortTypes = "ABCDE";
                    LocalItemsSort_func(ref sortTypes, ref Reverse);
                }
                else if (SortModeMatch.ToString() == "更新日時順ソート"){
                    sortTypes = "Days";
                    LocalItemsSort_func(ref sortTypes, ref Reverse);
                }
                else if (SortModeMatch.ToString() == "作成日時順ソート"){
                    sortTypes = "CreateDays";
                    LocalItemsSort_func(ref sortTypes, ref Reverse);
                }
                else if (SortModeMatch.ToString() == "種類別ソート"){
                    sortTypes = "FileType";
                    LocalItemsSort_func(ref sortTypes, ref Reverse);
                }
                else if (SortModeMatch.ToString() == "LP作成日時順ソート"){
                    sortTypes = "CreateLPitems";
                    LocalItemsSort_func(ref sortTypes, ref Reverse);
                }
                else if (SortModeMatch.ToString() == "好き評価順ソート"){
                    sortTypes = "FabType";
                    LocalItemsSort_func(ref sortTypes, ref Reverse);
                }
                // The search field selects at most one filter. Favourite labels map to levels 7
                // down to 3 for SortFab_Btn_CommonFunc, and the folder label maps to "Folder" for
                // SearchFileType_Btn_CommonFunc. "検索しない" and unknown labels apply no filter. The
                // initial 6 only gives the ref variable a value.
                string sortInText = null;
                int fabosendType = 6;
                if (SearchTypeMatch.ToString() == "検索しない")
                {
                }
                else if (SearchTypeMatch.ToString() == "「PicUp!」のみ表示")
                {
                    // InText is set to the current preset name before each filter call.
                    InText.Text = LoadPresetList.Text;
                    fabosendType = 7;
                    SortFab_Btn_CommonFunc(ref fabosendType);
                }
                else if (SearchTypeMatch.ToString() == "「一番好きっ！！」のみ表示")
                {
                    InText.Text = LoadPresetList.Text;
                    fabosendType = 6;
                    SortFab_Btn_CommonFunc(ref fabosendType);
                }
                else if (SearchTypeMatch.ToString() == "「超好き！！」以上表示")
                {
                    InText.Text = LoadPresetList.Text;
                    fabosendType = 5;
                    SortFab_Btn_CommonFunc(ref fabosendType);
                }
                else if (SearchTypeMatch.ToString() == "「好き！」以上表示")
                {
                    InText.Text = LoadPresetList.Text;
                    fabosendType = 4;
                    SortFab_Btn_CommonFunc(ref fabosendType);
                }
                else if (SearchTypeMatch.ToString() == "「まあ好き」以上表示")
                {
                    InText.Text = LoadPresetList.Text;
                    fabosendType = 3;
                    SortFab_Btn_CommonFunc(ref fabosendType);
                }
                else if (SearchTypeMatch.ToString() == "フォルダのみ表示")
                {
                    InText.Text = LoadPresetList.Text;
                    sortInText = "Folder";
                    SearchFileType_Btn_CommonFunc(ref sortInText);
                }
            }

            // After all lines are applied, the entry count of PicThumb_NotOrEnos_ListBox picks the
            // layout. Exactly one entry shows the single-page controls and turns multi-show off;
            // two or more show the many-page dock and keep multi-show on. A count of zero leaves
            // the controls as they are.
            if (PicThumb_NotOrEnos_ListBox.Items.Count == 1)
            {
                ManyLPpreset_Jump_Btn.Visibility = Visibility.Visible;
                OneLPpreset_Jump_Btn.Visibility = Visibility.Collapsed;
                ManyLPpreset_Dock.Visibility = Visibility.Collapsed;
                TopMenuDock.Visibility = Visibility.Visible;
                MultiShowMode.IsChecked = false;
            }
            else if (PicThumb_NotOrEnos_ListBox.Items.Count >= 2)
            {
                ManyLPpreset_Jump_Btn.Visibility = Visibility.Collapsed;
                OneLPpreset_Jump_Btn.Visibility = Visibility.Visible;
                ManyLPpreset_Dock.Visibility = Visibility.Visible;
                TopMenuDock.Visibility = Visibility.Collapsed;
                MultiShowMode.IsChecked = true;
            }

            // Every run that reads a file ends with DoEvents and a forced GC.Collect.
            DoEvents();
            System.GC.Collect();

        }

        /// <summary>
        /// The load button runs the same routine as any other caller of Macro_LPpreset_Load_func.
        /// </summary>
        private void Macro_LPpreset_Load_Btn_Click(object sender, RoutedEventArgs e)
        {
            Macro_LPpreset_Load_func();
        }

        /// <summary>
        /// Marks the editor as open, so the LostFocus handler keeps the dropdown open while its
        /// inner controls take focus. The two inner combos are filled only on the first opening:
        /// the Uid switches from "FirstOpen" to "SecondOpen", and later openings do not refill
        /// them.
        /// </summary>
        private void Macro_LPpreset_Load_Setup_Comb_DropDownOpened(object sender, EventArgs e)
        {
            Macro_LPpreset_EditClose.Uid = "Open";
            if (Macro_LPpreset_Load_Setup_Comb.Uid == "FirstOpen")
            {
                Macro_LPpreset__MacroTittle_Cmd.Items.Clear();
                Macro_LPpreset__LPpresetName_Cmd.Items.Clear();

                // Items are copied through Cast<string>, so both source lists must hold strings.
                string[] Srclist = Macro_LPpreset_Load_Comb.Items.Cast<string>().ToArray();
                foreach (string TargetLine in Srclist)
                {
                    Macro_LPpreset__MacroTittle_Cmd.Items.Add(TargetLine);
                };

                string[] PreSrclist = LoadPresetList.Items.Cast<string>().ToArray();
                foreach (string TargetLine in PreSrclist)
                {
                    Macro_LPpreset__LPpresetName_Cmd.Items.Add(TargetLine);
                };

                //LP登録名を入れるコンボ設定名アイテムのLP登録名コンボリストに

                Macro_LPpreset__MacroTittle_Cmd.SelectedIndex = 0;
                Macro_LPpreset__LPpresetName_Cmd.SelectedIndex = 0;

                Macro_LPpreset_Load_Setup_Comb.Uid = "SecondOpen";
            }
        }

        /// <summary>
        /// Reopens or closes the dropdown according to Macro_LPpreset_EditClose.Uid. "Open" forces
        /// it back open and "Close" lets it shut; any other value changes nothing.
        /// </summary>
        private void Macro_LPpreset_Load_Setup_Comb_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Macro_LPpreset_EditClose.Uid == "Open")
            {
                Macro_LPpreset_Load_Setup_Comb.IsDropDownOpen = true;
            }
            else if (Macro_LPpreset_EditClose.Uid == "Close")
            {
                Macro_LPpreset_Load_Setup_Comb.IsDropDownOpen = false;
            }
        }

        /// <summary>
        /// Resets the selection to item 0 and sets "Close" before closing, so the LostFocus handler
        /// does not reopen the dropdown. Keyboard focus then moves to TopGrroupDock.
        /// </summary>
        private void Macro_LPpreset_EditClose_Click(object sender, RoutedEventArgs e)
        {
            Macro_LPpreset_Load_Setup_Comb.SelectedIndex = 0;
            Macro_LPpreset_EditClose.Uid = "Close";
            Macro_LPpreset_Load_Setup_Comb.IsDropDownOpen = false;
            Keyboard.Focus(TopGrroupDock);

        }

        /// <summary>
        /// Enables or dims (opacity 0.3) the scale slider, its text box and the layout combo
        /// according to the reverse-mode text. "変更なし" means the line keeps the existing layout and
        /// scale, so those inputs are disabled. "通常" and "反転" enable them and differ only in the
        /// tooltip; any other text changes nothing.
        /// </summary>
        public void Macro_LPpreset__RevOrNormal_cmd_func()
        {
            if (Macro_LPpreset__RevOrNormal_cmd.Text == "変更なし")
            {
                Macro_LPpreset__ThumbSize_Slider.IsEnabled = false;
                Macro_LPpreset__ThumbSize_Slider.Opacity = 0.3;
                Macro_LPpreset__ThumbSize_BindText.IsEnabled = false;
                Macro_LPpreset__ThumbSize_BindText.Opacity = 0.3;
                Macro_LPpreset__DefaultOrThumb_cmd.IsEnabled = false;
                Macro_LPpreset__DefaultOrThumb_cmd.Opacity = 0.3;
                Macro_LPpreset__RevOrNormal_cmd.ToolTip = "既存LP設定のままで読み込む";
            }

            else if (Macro_LPpreset__RevOrNormal_cmd.Text == "通常")
            {
                Macro_LPpreset__ThumbSize_Slider.IsEnabled = true;
                Macro_LPpreset__ThumbSize_Slider.Opacity = 1;
                Macro_LPpreset__ThumbSize_BindText.IsEnabled = true;
                Macro_LPpreset__ThumbSize_BindText.Opacity = 1;
                Macro_LPpreset__DefaultOrThumb_cmd.IsEnabled = true;
                Macro_LPpreset__DefaultOrThumb_cmd.Opacity = 1;
                Macro_LPpreset__RevOrNormal_cmd.ToolTip = "LPアイテムを「通常」状態で読み込む";
            }

            else if (Macro_LPpreset__RevOrNormal_cmd.Text == "反転")
            {
                Macro_LPpreset__ThumbSize_Slider.IsEnabled = true;
                Macro_LPpreset__ThumbSize_Slider.Opacity = 1;
                Macro_LPpreset__ThumbSize_BindText.IsEnabled = true;
                Macro_LPpreset__ThumbSize_BindText.Opacity = 1;
                Macro_LPpreset__DefaultOrThumb_cmd.IsEnabled = true;
                Macro_LPpreset__DefaultOrThumb_cmd.Opacity = 1;
                Macro_LPpreset__RevOrNormal_cmd.ToolTip = "LPアイテムを「反転」状態で読み込む";
            }

        }

        private void Macro_LPpreset__RevOrNormal_cmd_LostFocus(object sender, RoutedEventArgs e)
        {
            Macro_LPpreset__RevOrNormal_cmd_func();
        }

        /// <summary>
        /// Loads the chosen macro file's raw lines into Macro_LPpreset_Result_ListBox. This list is
        /// the working copy that the click handler edits and writes back to the same file name. An
        /// empty title returns before the list is cleared, so the previous contents stay.
        /// </summary>
        private void Macro_LPpreset__MacroTittle_Cmd_LostFocus(object sender, RoutedEventArgs e)
        {
            string targetMacro = Macro_LPpreset__MacroTittle_Cmd.Text;
            if (targetMacro == "") return;
            Macro_LPpreset_Result_ListBox.Items.Clear();


            string FullPath = Environment.CurrentDirectory + @"\MM\SysF\" + @"BootMacro\" + targetMacro + @".txt";
            List<string> MacroListLines = new List<string>();

            //テキスト読み込み
            var Reader = new StreamReader(FullPath, System.Text.Encoding.GetEncoding("shift_jis"));

            string aLine = "";

            while ((aLine = Reader.ReadLine()) != null)
            {
                MacroListLines.Add(aLine);
            }
            Reader.Close();

            foreach (string aFile in MacroListLines)
            {
                Macro_LPpreset_Result_ListBox.Items.Add(aFile);
            }
        }

        /// <summary>
        /// Validates the name typed in Macro_LPpreset_Load_SetupEdit_Text before creating a file;
        /// each failed check shows a message and returns with nothing written.
        /// </summary>
        public void Macro_LPpreset_CreateNewMacro_func()
        {
            string newMacroNameText = Macro_LPpreset_Load_SetupEdit_Text.Text;
            // Checks run in order: whitespace, then any non-word character (\W), then empty. An
            // empty name passes the first two and is caught by the third, so an accepted name is
            // one or more letters, digits or underscores, such as "Set_1".
            if (System.Text.RegularExpressions.Regex.IsMatch(newMacroNameText, @"(\s)"))
            {
                MessageBox.Show("空白文字は使用できません");
                return;
            }
            if (System.Text.RegularExpressions.Regex.IsMatch(newMacroNameText, @"(\W *)"))
            {
                MessageBox.Show("記号文字は使えません");
                return;
            }
            if (newMacroNameText == "")
            {
                MessageBox.Show("新規作成用の文字が入力されてません");
                return;
            }

            //テキスト作成

            string nowCurrentPath = Environment.CurrentDirectory;
            // The folder is created if missing, so the first macro can be made even when BootMacro
            // does not exist yet.
            string MacroDir = nowCurrentPath + @"\MM\SysF\" + @"BootMacro";
            string MacroDirPassAndFle = MacroDir + "\\" + Macro_LPpreset_Load_SetupEdit_Text.Text + ".txt";

            //パスが無い場合は
            if (!System.IO.Directory.Exists(MacroDir))
            {
                System.IO.Directory.CreateDirectory(MacroDir);
            }
            //同名のマクロは上書きしない
            if (System.IO.File.Exists(MacroDirPassAndFle))
            {
                // An existing file with the same name is never overwritten; the user is told and
                // nothing changes.
                MessageBox.Show("すでにそのマクロは存在しています");
                return;
            }
            // The new file is created empty, and the name is added to all three macro lists.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(MacroDirPassAndFle, false, System.Text.Encoding.GetEncoding("shift_jis"));

            // Writing "" with append set to false leaves a zero-length file.
            sw.Write("");

            //　　ロードする部品のあるコンボボックス（右側一覧にすべて）に追加。
            //　　更新可能にするためマクロ名コンボボックスにも登録。

            sw.Close();

            // The result list is cleared because the new macro has no lines yet. The name then
            // goes into the same three lists that the delete handler removes it from, and setting
            // the title combo text selects the new macro for editing.
            Macro_LPpreset_Result_ListBox.Items.Clear();

            Macro_LPpreset__MacroTittle_Cmd.Items.Add(Macro_LPpreset_Load_SetupEdit_Text.Text);
            Macro_LPpreset_Load_Comb.Items.Add(Macro_LPpreset_Load_SetupEdit_Text.Text);
            MacroPreset_BootSetUp_Cmd.Items.Add(Macro_LPpreset_Load_SetupEdit_Text.Text);
            Macro_LPpreset__MacroTittle_Cmd.Text = Macro_LPpreset_Load_SetupEdit_Text.Text;

        }

        /// <summary>
        /// Decides from the window title whether another macro may be made. (\S*$) captures the
        /// last whitespace-free word of Title, and only "有料版" lifts the limit.
        /// </summary>
        private void Macro_LPpreset_CreateNewMacro_Btn_Click(object sender, RoutedEventArgs e)
        {
            //語尾取得
            Regex Title_Serch = new Regex(@"(\S*$)", RegexOptions.IgnoreCase);
            Match Title_Match = Title_Serch.Match(Title);
            // This starting value is replaced in both branches below.
            string Title_Match_Result = "YuURyoU";


            if (Title_Match.ToString() == "有料版")
            {
                Title_Match_Result = "YuURyoU";
            }
            else
            {
                Title_Match_Result = "MuRyoU";
            }



            // Without the lifted limit, creation is refused once Macro_LPpreset_Load_Comb holds 5
            // or more names; with 4 names, a fifth can still be made.
            int ProMacrosAndLPpresetCnt = Macro_LPpreset_Load_Comb.Items.Count;

            if (Title_Match_Result == "YuURyoU")
            {
                Macro_LPpreset_CreateNewMacro_func();
            }
            else
            {
                if (ProMacrosAndLPpresetCnt >= 5)
                {
                    MessageBox.Show("無料版でのマクロ作成可能数は５個までです");
                }
                else
                {
                    Macro_LPpreset_CreateNewMacro_func();
                }
            }
        }

        /// <summary>
        /// The name comes from the title combo text and is also copied into the name edit box
        /// before the confirmation dialog is shown.
        /// </summary>
        private void Macro_LPpreset_DeleteMacro_Btn_Click(object sender, RoutedEventArgs e)
        {
            string delMacroNa = Macro_LPpreset__MacroTittle_Cmd.Text;
            Macro_LPpreset_Load_SetupEdit_Text.Text = delMacroNa;
            MessageBoxResult result = MessageBox.Show("マクロ名  【  " + delMacroNa + "  】  を削除しますか？", "確認画面", System.Windows.MessageBoxButton.YesNo);

            if (result == MessageBoxResult.Yes)
            {
                string nowCurrentPath = Environment.CurrentDirectory;
                string MacroPath = nowCurrentPath + @"\MM\SysF\" + @"BootMacro\" + delMacroNa + @".txt";

                // The file goes to the Recycle Bin rather than being erased, and only error
                // dialogs are shown. The name is then removed from the three lists that creation
                // added it to, and the working list is cleared.
                Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(MacroPath, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);

                Macro_LPpreset__MacroTittle_Cmd.Items.Remove(delMacroNa);
                Macro_LPpreset_Load_Comb.Items.Remove(delMacroNa);
                MacroPreset_BootSetUp_Cmd.Items.Remove(delMacroNa);
                Macro_LPpreset_Result_ListBox.Items.Clear();
            }
            else if (result == MessageBoxResult.No)
            {
                MessageBox.Show("キャンセルします");
            }
        }

        /// <summary>
        /// Makes the five mode checkboxes act like radio buttons: the clicked box is set checked
        /// even if the click had cleared it, and the other four are cleared. The checked mode
        /// decides what a click in Macro_LPpreset_Result_ListBox does.
        /// </summary>
        private void Macro_LPpreset_UpMove_Check_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            string checkName = chk.Name;

            if (checkName == "Macro_LPpreset_UpMove_Check")
            {
                Macro_LPpreset_UpMove_Check.IsChecked = true;
                Macro_LPpreset_DownMove_Check.IsChecked = false;
                Macro_LPpreset_Delete_Check.IsChecked = false;
                Macro_LPpreset_ReEdit_Check.IsChecked = false;
                Macro_LPpreset_Insert_Check.IsChecked = false;
            }
            else if (checkName == "Macro_LPpreset_DownMove_Check")
            {
                Macro_LPpreset_UpMove_Check.IsChecked = false;
                Macro_LPpreset_DownMove_Check.IsChecked = true;
                Macro_LPpreset_Delete_Check.IsChecked = false;
                Macro_LPpreset_ReEdit_Check.IsChecked = false;
                Macro_LPpreset_Insert_Check.IsChecked = false;
            }
            else if (checkName == "Macro_LPpreset_ReEdit_Check")
            {
                Macro_LPpreset_UpMove_Check.IsChecked = false;
                Macro_LPpreset_DownMove_Check.IsChecked = false;
                Macro_LPpreset_Delete_Check.IsChecked = false;
                Macro_LPpreset_ReEdit_Check.IsChecked = true;
                Macro_LPpreset_Insert_Check.IsChecked = false;
            }
            else if (checkName == "Macro_LPpreset_Insert_Check")
            {
                Macro_LPpreset_UpMove_Check.IsChecked = false;
                Macro_LPpreset_DownMove_Check.IsChecked = false;
                Macro_LPpreset_Delete_Check.IsChecked = false;
                Macro_LPpreset_ReEdit_Check.IsChecked = false;
                Macro_LPpreset_Insert_Check.IsChecked = true;
            }
            else if (checkName == "Macro_LPpreset_Delete_Check")
            {
                Macro_LPpreset_UpMove_Check.IsChecked = false;
                Macro_LPpreset_DownMove_Check.IsChecked = false;
                Macro_LPpreset_Delete_Check.IsChecked = true;
                Macro_LPpreset_ReEdit_Check.IsChecked = false;
                Macro_LPpreset_Insert_Check.IsChecked = false;
            }
        }

        /// <summary>
        /// Applies the current edit mode to the clicked line of Macro_LPpreset_Result_ListBox.
        /// Modes are tested in the order delete, up, down, re-edit, replace, and only the first
        /// checked one runs.
        /// </summary>
        private void Macro_LPpreset_Result_ListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Regex Inreg = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);

            // Any exception in the block is swallowed by the empty catch, and the save at the end
            // then does not run. Examples are SelectedItems[0] with nothing selected, or a scale
            // that double.Parse rejects.
            try
            {
                object tyushutu = Macro_LPpreset_Result_ListBox.SelectedItems[0];
                int enableIndex = Macro_LPpreset_Result_ListBox.SelectedIndex;
                int itemCount = Macro_LPpreset_Result_ListBox.Items.Count;

                // Set by the branches that change the list, so that the file is rewritten at the
                // end.
                bool revsavevalue = false;


                //リスト削除
                if (Macro_LPpreset_Delete_Check.IsChecked == true)
                {
                    int i = Macro_LPpreset_Result_ListBox.SelectedIndex;

                    if (i == -1) return;

                    // Setting "Close" keeps the LostFocus handler from reopening the dropdown
                    // while the dialog is up. Afterwards the Uid is set back to "Open" and the
                    // dropdown is reopened.
                    Macro_LPpreset_Load_Setup_Comb.SelectedIndex = 0;
                    Macro_LPpreset_EditClose.Uid = "Close";
                    Macro_LPpreset_Load_Setup_Comb.IsDropDownOpen = false;
                    //LPページ一覧読み込みボックスの閉じる⇒完了ボタンに見えているのでここで一度フォーカスを親であるウインドウに飛ばさないとフォーカスというお題が残ってる為下の確認ダイアログでウインドウが前面に出るやいなやすぐ消えてしまう。　　フォーカス残ったままで確認ダイアログ上でyesを押しても動くので、即消えと挙動が乏しいだけで、数値とか変更はいりません
                    Keyboard.Focus(TopGrroupDock);

                    //確認ダイアログを出す/
                    MessageBoxResult result = MessageBox.Show("除外要素  [  " + Macro_LPpreset_Result_ListBox.Items[i] + "  ]  を削除しますか", "確認画面", System.Windows.MessageBoxButton.YesNo);

                    if (result == MessageBoxResult.Yes)
                    {
                        // The line is removed only when the user answers Yes.
                        Macro_LPpreset_Result_ListBox.Items.RemoveAt(i);
                    }
                    else if (result == MessageBoxResult.No)
                    {
                    }

                    revsavevalue = true;

                    Macro_LPpreset_EditClose.Uid = "Open";
                    Macro_LPpreset_Load_Setup_Comb.IsDropDownOpen = true;
                }
                //リスト上移動
                else if (Macro_LPpreset_UpMove_Check.IsChecked == true)
                {
                    // The first line cannot move up.
                    if (enableIndex <= 0) return;

                    // Insert first, then remove: inserting a copy at enableIndex-1 shifts the
                    // original to enableIndex+1. For [a,b,c] with c at index 2, Insert(1) gives
                    // [a,c,b,c] and RemoveAt(3) gives [a,c,b]; the selection follows to index 1.
                    Macro_LPpreset_Result_ListBox.Items.Insert(enableIndex - 1, tyushutu);
                    Macro_LPpreset_Result_ListBox.Items.RemoveAt(enableIndex + 1);

                    Macro_LPpreset_Result_ListBox.SelectedIndex = enableIndex - 1;

                    revsavevalue = true;

                    Macro_LPpreset_Load_Setup_Comb.IsDropDownOpen = true;
                }
                //リスト下移動
                else if (Macro_LPpreset_DownMove_Check.IsChecked == true)
                {
                    // The last line cannot move down.
                    if (enableIndex == itemCount - 1) return;

                    // The copy goes to enableIndex+2 because the original still holds its slot
                    // during the insert. For [a,b,c] with a at index 0, Insert(2) gives [a,b,a,c]
                    // and RemoveAt(0) gives [b,a,c].
                    Macro_LPpreset_Result_ListBox.Items.Insert(enableIndex + 2, tyushutu);
                    Macro_LPpreset_Result_ListBox.Items.RemoveAt(enableIndex);

                    Macro_LPpreset_Result_ListBox.SelectedIndex = enableIndex + 1;

                    revsavevalue = true;

                    Macro_LPpreset_Load_Setup_Comb.IsDropDownOpen = true;

                }
                //ステータスを読み込み再編集
                else if (Macro_LPpreset_ReEdit_Check.IsChecked == true)
                {
                    // Reads the clicked line back into the editor controls, peeling fields the
                    // same way the loader does. Only the editors change here; the list itself is
                    // not modified.
                    string framein1 = tyushutu as string;
                    //LP登録名の切り出し
                    Match LPNaMatch = Inreg.Match(framein1);

                    Macro_LPpreset__LPpresetName_Cmd.Text = LPNaMatch.ToString();
                    //前方同サイズ空白削除
                    framein1 = Regex.Replace(framein1, @"(^\S*)", "");
                    framein1 = Regex.Replace(framein1, @"(^\s*)", "");

                    //レイアウトボタンの切り出し
                    Match LayoutNaMatch = Inreg.Match(framein1);
                    //内容切り替え。
                    if (LayoutNaMatch.ToString() == "サムネのみ表示")
                    {
                        // The layout combo is updated only for the three known labels; any other
                        // text leaves it unchanged.
                        Macro_LPpreset__DefaultOrThumb_cmd.Text = "サムネのみ表示";
                    }
                    else if (LayoutNaMatch.ToString() == "標準レイアウト")
                    {
                        Macro_LPpreset__DefaultOrThumb_cmd.Text = "標準レイアウト";
                    }
                    else if (LayoutNaMatch.ToString() == "指定レイアウト")
                    {
                        Macro_LPpreset__DefaultOrThumb_cmd.Text = "指定レイアウト";
                    }
                    //削除
                    //前方同サイズ空白削除
                    framein1 = Regex.Replace(framein1, @"(^\S*)", "");
                    framein1 = Regex.Replace(framein1, @"(^\s*)", "");

                    //regioneの切り出し
                    Match RevModeMatch = Inreg.Match(framein1);
                    // "変更なし" also forces the layout combo to "指定レイアウト", matching how the replace
                    // mode writes such lines.
                    if (RevModeMatch.ToString() == "変更なし")
                    {
                        Macro_LPpreset__RevOrNormal_cmd.Text = "変更なし";
                        Macro_LPpreset__DefaultOrThumb_cmd.Text = "指定レイアウト";
                    }
                    else if (RevModeMatch.ToString() == "通常")
                    {
                        Macro_LPpreset__RevOrNormal_cmd.Text = "通常";
                    }
                    else if (RevModeMatch.ToString() == "反転")
                    {
                        Macro_LPpreset__RevOrNormal_cmd.Text = "反転";
                    }
                    // Refreshes which inputs are enabled, now that the reverse mode is set.
                    Macro_LPpreset__RevOrNormal_cmd_func();
                    //削除
                    //前方同サイズ空白削除
                    framein1 = Regex.Replace(framein1, @"(^\S*)", "");
                    framein1 = Regex.Replace(framein1, @"(^\s*)", "");

                    Match ScaleValueposition = Inreg.Match(framein1);
                    // "指定倍率" is the placeholder written when the scale is left unchanged. Any
                    // other value has "倍" removed and is parsed, so "1.5倍" gives 1.5 for the
                    // slider.
                    if (ScaleValueposition.ToString() != "指定倍率")
                    {
                        string scaleNumberText = Regex.Replace(ScaleValueposition.ToString(), "倍", "");
                        // double.Parse uses the current culture's number format.
                        double Numeric_Double = double.Parse(scaleNumberText);
                        Macro_LPpreset__ThumbSize_Slider.Value = Numeric_Double;
                    }

                    //削除
                    //前方同サイズ空白削除
                    framein1 = Regex.Replace(framein1, @"(^\S*)", "");
                    framein1 = Regex.Replace(framein1, @"(^\s*)", "");

                    Match SortModeMatch = Inreg.Match(framein1);

                    //前方同サイズ空白削除
                    framein1 = Regex.Replace(framein1, @"(^\S*)", "");
                    framein1 = Regex.Replace(framein1, @"(^\s*)", "");

                    Match SortOrderMatch = Inreg.Match(framein1);


                    // Sort mode and order are joined into one combo text with two spaces, so
                    // writing the line back later yields two separate fields again.
                    Macro_LPpreset__SortType_Cmd.Text = SortModeMatch.ToString() + "  " + SortOrderMatch.ToString();



                    //削除
                    //前方同サイズ空白削除
                    framein1 = Regex.Replace(framein1, @"(^\S*)", "");
                    framein1 = Regex.Replace(framein1, @"(^\s*)", "");

                    Match SearchTypeMatch = Inreg.Match(framein1);

                    Macro_LPpreset__SearchType_Cmd.Text = SearchTypeMatch.ToString();

                }
                //リスト途中挿入
                else if (Macro_LPpreset_Insert_Check.IsChecked == true)
                {
                    // Replace mode swaps the clicked line for one built from the current editor
                    // values, at the same index.
                    int i = Macro_LPpreset_Result_ListBox.SelectedIndex;

                    if (i == -1) return;

                    Macro_LPpreset_Load_Setup_Comb.SelectedIndex = 0;
                    Macro_LPpreset_EditClose.Uid = "Close";
                    Macro_LPpreset_Load_Setup_Comb.IsDropDownOpen = false;
                    //LPページ一覧読み込みボックスの閉じる⇒完了ボタンに見えているのでここで一度フォーカスを親であるウインドウに飛ばさないとフォーカスというお題が残ってる為下の確認ダイアログでウインドウが前面に出るやいなやすぐ消えてしまう。　　フォーカス残ったままで確認ダイアログ上でyesを押しても動くので、即消えと挙動が乏しいだけで、数値とか変更はいりません
                    Keyboard.Focus(TopGrroupDock);

                    //確認ダイアログを出す/
                    MessageBoxResult result = MessageBox.Show(Macro_LPpreset_Result_ListBox.Items[i] + "  を新規設定に差し替えますか？", "確認画面", System.Windows.MessageBoxButton.YesNo);

                    if (result == MessageBoxResult.Yes)
                    {
                        Macro_LPpreset_Result_ListBox.Items.RemoveAt(i);
                        string HensuNa = Macro_LPpreset__LPpresetName_Cmd.Text;
                        string HensuLa = Macro_LPpreset__DefaultOrThumb_cmd.Text;
                        string HensuRe = Macro_LPpreset__RevOrNormal_cmd.Text;
                        double HensuSc = Macro_LPpreset__ThumbSize_Slider.Value;
                        // The slider value is formatted in the current culture and given the "倍"
                        // suffix, so 1.5 becomes "1.5倍".
                        string HensuSS = HensuSc + "倍";
                        string HensuSo = Macro_LPpreset__SortType_Cmd.Text;
                        string HensuSe = Macro_LPpreset__SearchType_Cmd.Text;
                        // When the reverse mode is "変更なし", placeholders stand in for scale and
                        // layout; the loader skips both fields for such lines.
                        if (HensuRe == "変更なし")
                        {
                            HensuSS = "指定倍率";
                            HensuLa = "指定レイアウト";

                        }
                        // Fields are joined with three spaces. With a sort text of "名前順ソート  (昇順)",
                        // a line reads "A   標準レイアウト   通常   1.5倍   名前順ソート  (昇順)   検索しない", which the
                        // loader splits back into seven fields.
                        string HensuHe = HensuNa + "   " + HensuLa + "   " + HensuRe + "   " + HensuSS + "   " + HensuSo + "   " + HensuSe;
                        Macro_LPpreset_Result_ListBox.Items.Insert(i, HensuHe);

                        revsavevalue = true;
                    }
                    else if (result == MessageBoxResult.No)
                    {
                    }

                    Macro_LPpreset_EditClose.Uid = "Open";
                    Macro_LPpreset_Load_Setup_Comb.IsDropDownOpen = true;
                }


                //保存

                if (revsavevalue)
                {
                    // Saving rewrites the whole file for the current title (append false), one
                    // list item per line in Shift_JIS, so the file order matches the list order.
                    string nowCurrentPath = Environment.CurrentDirectory;
                    string MacroDir = nowCurrentPath + @"\MM\SysF\" + @"BootMacro";

                    System.IO.StreamWriter RnewsSw = new System.IO.StreamWriter(MacroDir + "\\" + Macro_LPpreset__MacroTittle_Cmd.Text + ".txt", false, System.Text.Encoding.GetEncoding("shift_jis"));

                    RnewsSw.Write("");

                    string[] reLPpresetListNames = Macro_LPpreset_Result_ListBox.Items.Cast<string>().ToArray();
                    foreach (string TargetLine in reLPpresetListNames)
                    {
                        RnewsSw.WriteLine(TargetLine);
                    };
                    RnewsSw.Close();
                }



            }
            catch
            {


            }

        }
        #endregion

       
    }
}
