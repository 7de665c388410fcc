/*
 * Loads and saves the main window's list and setup data, and switches which panels it shows. Data
 * comes from Shift-JIS text files under the MM folder of the process's current working directory,
 * so all paths depend on where the process was started, not on where the executable lives. Item
 * panels inside PictureWrap are found by names built from a shared stem and markers such as
 * ____l_Pass_l____, ____l_Text_l____, ____l_Check_l____ and ____l_GroupGrid_l____, so controls
 * created elsewhere must follow that naming. ScreenModeChange_func sets the visible docks for four
 * modes, and PlayListGroup_Btn.Uid holds "On" or "Off" to decide which screen the button's next
 * click opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Pix_Lunch
{
    public partial class MainWindow : Window
    {

        ///ローカルプリセットコンボボックスの読み込み
        private void ListReload_Func(ref string oText, ref string oPass)
        {
            // Fills one list control from MM\<oPass>.txt. The control is chosen by comparing oText
            // with seven fixed names. An oText that matches none of them still creates and reads
            // the file but changes no control.
            string A_SP = System.IO.Directory.GetCurrentDirectory();
            
            // oPass is the bare file stem; the ".txt" extension is appended here, so for example
            // oPass "Tags1" reads MM\Tags1.txt.
            string TagTxt = A_SP + "\\MM\\" + oPass + ".txt";
            if (File.Exists(TagTxt))
            {
            }
            else
            {
                // A missing file is created empty so the reader below can open it. The MM folder
                // itself must already exist, or StreamWriter throws DirectoryNotFoundException.
                StreamWriter TagNameList_sw = new StreamWriter(TagTxt);
                TagNameList_sw.Close();
                System.Threading.Thread.Sleep(500);
            }

            // Lines are decoded as Shift-JIS. A file that was just created is empty, so the chosen
            // list simply ends up cleared.
            StreamReader TagNameList_sr = new StreamReader(TagTxt, System.Text.Encoding.GetEncoding("shift_jis"));
            
            string Read_TagName = "";
            // Clearing before reading keeps a reload from appending a second copy of every line.
            if (oText == "Tag_A_ListBox")
            {
                TagList_A.Items.Clear();
            }
            else if (oText == "Tag_B_ListBox")
            {
                TagList_B.Items.Clear();
            }
            else if (oText == "Tag_C_ListBox")
            {
                TagList_C.Items.Clear();
            }
            else if (oText == "Tag_D_ListBox")
            {
                TagList_D.Items.Clear();
            }
            else if (oText == "Tag_E_ListBox")
            {
                TagList_E.Items.Clear();
            }
            else if (oText == "Tag_F_ListBox")
            {
                TagList_F.Items.Clear();
            }
            else if (oText == "Group_ListBox")
            {
                LoadPresetList.Items.Clear();
            }
            // Every line, blank ones included, becomes one item in file order.
            while ((Read_TagName = TagNameList_sr.ReadLine()) != null)
            {
                if (oText == "Tag_A_ListBox")
                {
                    TagList_A.Items.Add(Read_TagName);
                }
                else if (oText == "Tag_B_ListBox")
                {
                    TagList_B.Items.Add(Read_TagName);
                }
                else if (oText == "Tag_C_ListBox")
                {
                    TagList_C.Items.Add(Read_TagName);
                }
                else if (oText == "Tag_D_ListBox")
                {
                    TagList_D.Items.Add(Read_TagName);
                }
                else if (oText == "Tag_E_ListBox")
                {
                    TagList_E.Items.Add(Read_TagName);
                }
                else if (oText == "Tag_F_ListBox")
                {
                    TagList_F.Items.Add(Read_TagName);
                }
                else if (oText == "Group_ListBox")
                {
                    LoadPresetList.Items.Add(Read_TagName);
                } 
            }
            TagNameList_sr.Close();
            
            // Selects the first entry so that a reloaded list that has items starts with a
            // selection.
            if (oText == "Tag_A_ListBox")
            {
                TagList_A.SelectedIndex = 0;
            }
            else if (oText == "Tag_B_ListBox")
            {
                TagList_B.SelectedIndex = 0;
            }
            else if (oText == "Tag_C_ListBox")
            {
                TagList_C.SelectedIndex = 0;
            }
            else if (oText == "Tag_D_ListBox")
            {
                TagList_D.SelectedIndex = 0;
            }
            else if (oText == "Tag_E_ListBox")
            {
                TagList_E.SelectedIndex = 0;
            }
            else if (oText == "Tag_F_ListBox")
            {
                TagList_F.SelectedIndex = 0;
            }
            else if (oText == "Group_ListBox")
            {
                LoadPresetList.SelectedIndex = 0;
            }
        }
        ///システムセットアップ画面へ移動
        public void Window_OpenSetup()
        {
            // Prepares the system setup screen by hiding the picture-related docks and the capture
            // canvas, then fills the setup combo boxes and rebuilds the preset-group list file.
            TopMenuDock.Visibility = System.Windows.Visibility.Collapsed;
            EditLocalFileModeDock.Visibility = System.Windows.Visibility.Collapsed;
            PictureDock.CanContentScroll = false;
            ManyLPpreset_Dock.Visibility = System.Windows.Visibility.Collapsed;
            Global_Canvas.Visibility = System.Windows.Visibility.Collapsed;
            SystemIndexText.Text = "このソフトは主に画像ファイルに素早くアクセスするために作られたクリエイター向けのファイル管理ソフトです\nこのソフトは素早くサムネイルを作成できる長所がある反面、メモリリソースを大量に消費する短所があります\nこのソフトの短所＆長所を正しく理解して創作活動の一助としてお使い頂けたら幸いです";
            // (\S*$) captures the run of non-space characters at the end of the window title. For
            // example, a title ending in " 有料版" yields 有料版, which gates the extra entries below.
            Regex target_ver = new Regex(@"(\S*$)", RegexOptions.IgnoreCase);
            Match target_verT = target_ver.Match(this.Title);
            List<string> A_Title = new List<string> { };
            string A_SP = System.Environment.CurrentDirectory;

            // Every file in MM\SysF\BootMacro is a candidate macro; only its name without
            // extension is shown.
            string[] ddd = System.IO.Directory.GetFiles(A_SP + "\\MM\\SysF\\BootMacro");
            foreach (string f in ddd) A_Title.Add(f);

            int MacroBootListCreateStop = 0;
            // Items are added without clearing first, so both combo boxes gain these entries on
            // every call.
            foreach (string dt in A_Title)
            {
                // When the title token is 有料版, every macro file is listed. Otherwise the counter
                // below admits only the first five files.
                if ((target_verT + String.Empty) == "有料版")
                {
                    Macro_LPpreset_Load_Comb.Items.Add(System.IO.Path.GetFileNameWithoutExtension(dt));
                    MacroPreset_BootSetUp_Cmd.Items.Add(System.IO.Path.GetFileNameWithoutExtension(dt));
                }
                else
                {
                    // The counter rises for every file, so with seven files the first five are
                    // added and the sixth and seventh reach the empty branch.
                    MacroBootListCreateStop += 1;
                    if (MacroBootListCreateStop > 5) { }
                    else if (MacroBootListCreateStop <= 5)
                    {
                        Macro_LPpreset_Load_Comb.Items.Add(System.IO.Path.GetFileNameWithoutExtension(dt));
                        MacroPreset_BootSetUp_Cmd.Items.Add(System.IO.Path.GetFileNameWithoutExtension(dt));
                    }
                }
            }
            if ((target_verT + String.Empty) == "有料版")
            {
                // Adds "11組" through "99組", 89 entries in all. The loop stops when GGToNum reaches
                // 100, before that value is added.
                int GGFromNum = 100;
                int GGToNum = 11;
                while (GGFromNum != GGToNum)
                {
                    GlobalGroup_combo.Items.Add((GGToNum + "組"));
                    GGToNum += 1;
                }
            }
            //////PresetGroupList作成////////////////////////////////////////////////////////
            string set_path = A_SP + "\\MM\\SysF\\@PresetListGroup.txt";
            List<string> GgGList = new List<string>();
            
            // Truncates @PresetListGroup.txt to empty before it is rebuilt. If a later step
            // throws, the file stays empty.
            StreamWriter GG_sw = new StreamWriter(set_path, false, System.Text.Encoding.GetEncoding("shift_jis"));
            GG_sw.Write("");
            GG_sw.Close();

            string PresetListGroupName = null;
            string TotalNumName = null;

            string CurrentDir = System.IO.Directory.GetCurrentDirectory();
            string SP_Directory = CurrentDir + "\\MM\\SamP";
            // Each top-level folder under MM\SamP is one preset group. Subfolders are not
            // searched.
            IEnumerable<string> GGdirSys = System.IO.Directory.GetDirectories(SP_Directory, "*", SearchOption.TopDirectoryOnly);
            foreach (string sDir in GGdirSys)
            {
                // GetFileNameWithoutExtension on a folder path drops anything after the last dot,
                // so a folder named "A.B" is recorded as "A".
                PresetListGroupName = System.IO.Path.GetFileNameWithoutExtension(sDir);

                string GGcp = sDir + "\\@TotalNum.txt";
                int GGnum = 1;
                // Every group folder must hold @TotalNum.txt. A missing one makes StreamReader
                // throw FileNotFoundException, which ends the rebuild with the list file still
                // empty.
                StreamReader GGk_sr = new StreamReader(GGcp, System.Text.Encoding.GetEncoding("shift_jis"));

                string GG4_line = "";



                // Only the second line of @TotalNum.txt is kept as the sort key. A file with fewer
                // than two lines leaves TotalNumName null.
                TotalNumName = null;
                while ((GG4_line = GGk_sr.ReadLine()) != null) 
                {
                    if (GGnum == 2) { TotalNumName = GG4_line; }
                    GGnum += 1;
                }
                GGk_sr.Close();
                // The key is zero-padded and prefixed to the folder name so the sort below orders
                // groups by it. For example, "002組 B" sorts before "010組 A".
                GgGList.Add((TotalNumName + "").PadLeft(4, '0') + " " + PresetListGroupName);
            }
            // List.Sort uses culture-sensitive string comparison. A null key pads to "0000", so
            // groups whose count file has fewer than two lines sort first. Keys of four or more
            // characters are not padded and may sort out of numeric order.
            GgGList.Sort();
            // The writer is opened only after every count file has been read, so a folder
            // without one does not leave it open.
            StreamWriter GG2_sw = new StreamWriter(set_path, true, System.Text.Encoding.GetEncoding("shift_jis"));
            foreach (string DD in GgGList)
            {
                // Removes the sort key and the whitespace after it, so "0002 Alpha" is written as
                // "Alpha".
                string EE_str = System.Text.RegularExpressions.Regex.Replace(DD, @"(^\S*)(\s*)", "");
                // The name passes through GetFileNameWithoutExtension again, which drops any part
                // after a dot.
                GG2_sw.WriteLine(System.IO.Path.GetFileNameWithoutExtension(EE_str));
            }
            GG2_sw.Close();
        }

        /// <summary>
        /// Rewrites the label of the item CheckBox found by name inside the WrapPanel GGgrid as a
        /// space-separated record. The record starts with the label's first token, then twenty
        /// spaces and the file's last-write date. "New" builds a fresh record, "UpDate" replaces
        /// only the date, and any other UpDateType leaves the label unchanged.
        /// </summary>
        public void NewCreate_LpContentTextWrite_func(ref string CheckString
            , ref string PathString
            , ref string GGgrid
            , ref string UpDateType)
        {
            WrapPanel CC_grid = (WrapPanel)PictureWrap.FindName(GGgrid);
            
            TextBox CC_pass = (TextBox)CC_grid.FindName(PathString);
            CheckBox CC_check = (CheckBox)CC_grid.FindName(CheckString);
            Regex target_ver = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);
            // Captures the label's leading run of non-space characters, which both modes keep as
            // the record's first field.
            Match target_verT = target_ver.Match(CC_check.Content + String.Empty);

            ///新規作成時用、使い回すのが面倒でコードが長くなった
            DateTime Day = DateTime.Now;
            // Both dates are passed to DayTimeChange.setDayTime as the default string form of a
            // DateTime.
            string PictureDay = DayTimeChange.setDayTime(Day + String.Empty);
            string FileDay_Str = null;
            try
            {
                // The item's path is taken from the TextBox. Any exception here, such as from an
                // empty or malformed path, makes the file date equal to the current date.
                DateTime FileDay_Time = System.IO.File.GetLastWriteTime(CC_pass.Text);
                FileDay_Str = DayTimeChange.setDayTime(FileDay_Time + String.Empty);
            }
            catch { FileDay_Str = PictureDay; }
            ///更新時用

            if (UpDateType == "New")
            {
                // A new record is the first token, twenty spaces, the file date, the current date
                // and the literal " 2 000".
                CC_check.Content = target_verT + "                    " + FileDay_Str + " " + PictureDay + " 2 000";
            }
            else if (UpDateType == "UpDate")
            {
                // Updating swaps only the file date. For example, "K    D1 D2 2 000" loses "K
                // ", then "D1", leaving " D2 2 000". The result is "K", twenty spaces, the new
                // date and " D2 2 000".
                string UpDateText = (CC_check.Content + String.Empty);
                Match Number = target_ver.Match(UpDateText);
                UpDateText = System.Text.RegularExpressions.Regex.Replace(UpDateText, @"(^\S*)(\s*)", "");
                // This relies on the stored file date being a single whitespace-free token. If it
                // contained a space, only its first part would be removed.
                UpDateText = System.Text.RegularExpressions.Regex.Replace(UpDateText, @"(^\S*)", "");
                CC_check.Content = Number + "                    " + FileDay_Str + UpDateText;
            }
        }

        /// <summary>
        /// Colours an item's WrapPanel by the kind of path it holds: folder, image type, text,
        /// video or other.
        /// </summary>
        public void SetGridColort_func(ref string GGgrid
            , ref string ppPass)
        {
            // GetExtension keeps the dot and the original case, and the comparisons below are
            // case-sensitive. So ".JPG" falls through to LemonChiffon, and of the ISO forms only
            // ".ISO" matches.
            string set_type = Path.GetExtension(ppPass);
            // Folders are tested first, so a folder named "x.png" is still coloured Khaki. A path
            // with no extension is also treated as a folder.
            bool set_Directory_check = System.IO.Directory.Exists(ppPass);

            WrapPanel set_grid = (WrapPanel)PictureWrap.FindName(GGgrid);
            ///////色分け///////
            if (set_type == "" | set_Directory_check == true)
            {
                set_grid.Background = System.Windows.Media.Brushes.Khaki;
            }
            else if (set_type == ".jpg" || set_type == ".jpeg")
            {
                set_grid.Background = System.Windows.Media.Brushes.Snow;
            }
            else if (set_type == ".png")
            {
                set_grid.Background = System.Windows.Media.Brushes.Gainsboro;
            }
            else if (set_type == ".bmp")
            {
                set_grid.Background = System.Windows.Media.Brushes.Gray;
            }
            else if (set_type == ".psd")
            {
                set_grid.Background = System.Windows.Media.Brushes.LightBlue;
            }
            else if (set_type == ".txt")
            {
                set_grid.Background = System.Windows.Media.Brushes.DarkSeaGreen;
            }
            else if (set_type == ".ts" || set_type == ".mp4" || set_type == ".avi" || set_type == ".wmv" || set_type == ".m4v" || set_type == ".ISO" || set_type == ".m1v" || set_type == ".flv" || set_type == ".swf")
            {
                set_grid.Background = System.Windows.Media.Brushes.LightPink;
            }
            else
            {
                // Any extension not listed above, including upper-case image extensions, gets this
                // fallback colour.
                set_grid.Background = System.Windows.Media.Brushes.LemonChiffon;
            }
        }

        ///説明文自動入力機能、タイトル＆備考のコンボボックスの文字列からテキストボックスの内容を表示させます
        public void IndexNameAutoSetting_func(ref string TextCtrlName)
        {
            // TextCtrlName is a stem, then ____l_Pass_l____, then optional digits. Removing the
            // trailing digits turns "Foo____l_Pass_l____12" into "Foo____l_Pass_l____". Removing
            // the marker then gives the stem "Foo" used for the group names.
            string GG = System.Text.RegularExpressions.Regex.Replace(TextCtrlName, @"(\d*$)", "");
            string groupGridName = System.Text.RegularExpressions.Regex.Replace(GG, @"____l_Pass_l____", "") + "____l_GroupGrid_l____";
            WrapPanel groupGrid = (WrapPanel)PictureWrap.FindName(groupGridName);
            string searchSettingStackName = System.Text.RegularExpressions.Regex.Replace(GG, @"____l_Pass_l____", "") + "____l_TittleSubSub_l____";
            // The lookups are chained: group grid, then its title stack, then the deep-folder box.
            // A name that does not resolve gives null, and the next FindName call throws.
            StackPanel searchSettingStack = (StackPanel)groupGrid.FindName(searchSettingStackName);
            string deepFolderBoxName = System.Text.RegularExpressions.Regex.Replace(GG, @"____l_Pass_l____", "") + "____l_DeepFolder_l____";

            TextBox deepFolderBox = (TextBox)searchSettingStack.FindName(deepFolderBoxName);

            Regex target_ver_2 = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);

            // The path box is looked up by the full name, digits included, while the description
            // box swaps only the marker, so "Foo____l_Pass_l____12" pairs with
            // "Foo____l_Text_l____12".
            TextBox passBox = (TextBox)PictureWrap.FindName(TextCtrlName);


            string a_ctrln = System.Text.RegularExpressions.Regex.Replace(TextCtrlName, @"____l_Pass_l____", "____l_Text_l____");
            TextBox descriptionBox = (TextBox)PictureWrap.FindName(a_ctrln);


            // By default the description is the file name with its extension.
            string fileName = System.IO.Path.GetFileName(passBox.Text);
            Match s2 = target_ver_2.Match((deepFolderBox.Text + String.Empty));
            String Option_DeepFolder = s2 + String.Empty;
            // When the first token of the deep-folder box ends in "True", the extension is dropped
            // and spaces are inserted. For example, "Title__第2話(a)" becomes "Title  第2話 (a)": the
            // double underscore turns into a space and a space goes before 第 and before "(".
            if (Option_DeepFolder.EndsWith("True"))
            {
                fileName = Path.GetFileNameWithoutExtension(passBox.Text);
                fileName = Regex.Replace(fileName, @"#", " #");
                fileName = Regex.Replace(fileName, @"__", " ");
                fileName = Regex.Replace(fileName, @"「", " 「");
                fileName = Regex.Replace(fileName, @"第", " 第");
                fileName = Regex.Replace(fileName, @"@", " @");
                fileName = Regex.Replace(fileName, @"\(", " (");
                fileName = Regex.Replace(fileName, @"（", " （");
            }

            // The lock CheckBox shares the same stem and digits with the ____l_Check_l____ marker.
            string c_Ctrln = System.Text.RegularExpressions.Regex.Replace(TextCtrlName, @"____l_Pass_l____", "____l_Check_l____");
            CheckBox lockCheck = (CheckBox)PictureWrap.FindName(c_Ctrln);
            string MacroLP_Tips = System.Text.RegularExpressions.Regex.Replace(TextCtrlName, @"____l_Pass_l____", "");
            // A locked item gets a message at the top of PlayLogIndex_List, and its description is
            // left untouched. An indeterminate (null) lock state matches neither branch and does
            // nothing.
            if (lockCheck.IsChecked == true)
            {
                PlayLogIndex_List.Items.Insert(0, "画像がロックされてるので [ "+ MacroLP_Tips + " ] 説明文の入力ができません");
            }
            else if (lockCheck.IsChecked == false)
            {
                // In multiple-display mode, the item's stem becomes the selected local preset in
                // both selectors, and OptimizationLocalPreset_Light runs before the description is
                // written.
                if (MultiShowMode.IsChecked == true)
                {
                    LoadPresetList.Text = System.Text.RegularExpressions.Regex.Replace(GG, @"____l_Pass_l____", "");
                    Edit_ManyLPpreset_Select.Text = LoadPresetList.Text;
                    OptimizationLocalPreset_Light();
                }
                descriptionBox.Text = fileName;
            }
        }
        ///フォルダをコピー/////////////////////
        public static void CopyDirectory(string sourceDirName, string destDirName)
        {
            // Copies a folder tree recursively. The destination folder takes the source folder's
            // attributes only when it has to be created here. An existing destination keeps its
            // own attributes.
            if (!System.IO.Directory.Exists(destDirName))
            {
                System.IO.Directory.CreateDirectory(destDirName);
                System.IO.File.SetAttributes(destDirName, System.IO.File.GetAttributes(sourceDirName));
            }

            // A trailing separator is ensured so that file and folder names can be appended by
            // plain concatenation.
            if (destDirName[destDirName.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                destDirName = destDirName + System.IO.Path.DirectorySeparatorChar;

            string[] files = System.IO.Directory.GetFiles(sourceDirName);
            // Files that already exist at the destination are overwritten.
            foreach (string file in files)
                System.IO.File.Copy(file, destDirName + System.IO.Path.GetFileName(file), true);
            string[] dirs = System.IO.Directory.GetDirectories(sourceDirName);
            // Each subfolder recurses with its own destination path, so attributes are copied at
            // every level that is newly created.
            foreach (string dir in dirs)
                CopyDirectory(dir, destDirName + System.IO.Path.GetFileName(dir));
        }

        /// <summary>
        /// Sorts names by their trailing number and lists them in TargeList, optionally in reverse.
        /// Only the length of TotalLength is used, as the padding width: "100" gives width 3.
        /// </summary>
        public void AutoNumbering_Func(ref string TotalLength, ref string[] EditFile, ref string TargeList, ref bool Reverse)
        {
            Regex target_ver = new Regex(@"(\d*$)", RegexOptions.IgnoreCase);
            ListBox LPH_AutoNum_List = (ListBox)this.FindName(TargeList);

            int totalL = TotalLength.Length;
            List<string> paddedNames = new List<string>();
            foreach (string PP in EditFile)
            {
                // The name is split into the text before its trailing digits and the digits
                // themselves. A name without trailing digits has an empty number.
                string stem = System.Text.RegularExpressions.Regex.Replace(PP, @"(\d*$)", "");
                Match number = target_ver.Match(PP);
                string digits = number + String.Empty;
                int digitCount = digits.Length;
                string zeros = "";
                // Zeros are added until the number reaches the width. With width 3, "img2" becomes
                // "img002" and "img10" becomes "img010", so the sort puts 2 before 10. Digits
                // longer than the width are left as they are.
                while (totalL > digitCount)
                {
                    zeros = zeros + 0;
                    digitCount += 1;
                }
                string s = stem + zeros + number;
                paddedNames.Add(s);
            }
            // The target is looked up by name on the window and cleared before the sorted names
            // are added.
            LPH_AutoNum_List.Items.Clear();
            // Sort uses culture-sensitive comparison on the padded names. Reverse only flips the
            // finished order.
            paddedNames.Sort();
            if (Reverse == true) { paddedNames.Reverse(); }
            Regex target_ver_2 = new Regex(@"(^0*)", RegexOptions.IgnoreCase);
            foreach (string reversSort in paddedNames)
            {
                string reversSort_000 = System.Text.RegularExpressions.Regex.Replace(reversSort, @"(\d*$)", "");
                Match number = target_ver.Match(reversSort);
                // All leading zeros are stripped, not just the added ones. So an original "img007"
                // is listed as "img7", "img0" as "img", and "abc", padded to "abc000", returns as
                // "abc".
                string reversSort_NoStrip1 = System.Text.RegularExpressions.Regex.Replace(number + String.Empty, @"(^0*)", "");
                LPH_AutoNum_List.Items.Add(reversSort_000 + reversSort_NoStrip1);
            }
        }        
        /// <summary>
        /// Renders Global_Canvas to a JPEG at path. An existing file there is overwritten.
        /// </summary>
        private void CapturetoImage(string path)
        {
            var canvas = Global_Canvas;
            // The canvas's explicit Width and Height set both the layout size and the bitmap's
            // pixel size. At 96 DPI one layout unit is one pixel.
            var size = new Size(canvas.Width, canvas.Height);
            // Measure and Arrange at that size bring the layout up to date, so the render reflects
            // the current content at the intended size.
            canvas.Measure(size);
            canvas.Arrange(new Rect(size));

            var renderBitmap = new RenderTargetBitmap((int)size.Width, (int)size.Height, 96d, 96d, PixelFormats.Pbgra32);
            renderBitmap.Render(canvas);
            // Freezing makes the bitmap read-only before it is wrapped in a frame for the encoder.
            renderBitmap.Freeze();

            using (var stream = new FileStream(path, FileMode.Create))
            {
                var encoder = new JpegBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(renderBitmap));
                encoder.Save(stream);
                stream.Close();
            }
            
            // Drops the bitmap reference, then collects, waits for finalizers and collects again.
            // This reclaims the render memory within this call, at the cost of blocking the
            // calling thread.
            renderBitmap = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// Sets dock visibility, button text and colours for one of four modes. An unrecognised
        /// Mode changes nothing. Only SystemSetUp touches PlayListGroup_Btn.Uid.
        /// </summary>
        private void ScreenModeChange_func(ref string Mode)
        {
            if (Mode == "PictureMode")
            {
                TagPanel.Visibility = System.Windows.Visibility.Visible;
                TagSetup_Btn.Visibility = System.Windows.Visibility.Collapsed;
                ManyLPpreset_Dock.Visibility = System.Windows.Visibility.Collapsed;
                TopMenuDock.Visibility = System.Windows.Visibility.Visible;
                PictureDock.Visibility = System.Windows.Visibility.Visible;
                PlayListGroup_Btn.Content = "ローカルプリセット";
                TopGrroupDock.Visibility = System.Windows.Visibility.Collapsed;
                PresetGroupDock.Visibility = System.Windows.Visibility.Collapsed;
                SetUpDock.Visibility = System.Windows.Visibility.Collapsed;

                PlayListGroup_Btn.Background = System.Windows.Media.Brushes.Yellow;
                PlayListGroup_Btn.Foreground = System.Windows.Media.Brushes.Black;
                TopMenu.Background = System.Windows.Media.Brushes.LemonChiffon;
                PictureDock.Background = System.Windows.Media.Brushes.LemonChiffon;
                TopMenuDock.Margin = new Thickness(200, -120, 0, 0);

                // Only PictureMode runs both optimisation routines after the layout switch.
                OptimizationLocalPreset_Light();
                OptimizationLocalPreset_Heavery();
            }
            else if (Mode == "MultiplePicture")
            {
                TagPanel.Visibility = System.Windows.Visibility.Visible;
                TagSetup_Btn.Visibility = System.Windows.Visibility.Collapsed;
                ManyLPpreset_Dock.Visibility = System.Windows.Visibility.Visible;
                TopMenuDock.Visibility = System.Windows.Visibility.Collapsed;
                PictureDock.Visibility = System.Windows.Visibility.Visible;
                PlayListGroup_Btn.Content = "ローカルプリセット";
                PresetGroupDock.Visibility = System.Windows.Visibility.Collapsed;
                TopGrroupDock.Visibility = System.Windows.Visibility.Collapsed;
                SetUpDock.Visibility = System.Windows.Visibility.Collapsed;

                PlayListGroup_Btn.Background = System.Windows.Media.Brushes.Yellow;
                PlayListGroup_Btn.Foreground = System.Windows.Media.Brushes.Black;
                TopMenuDock.Margin = new Thickness(200, 0, -120, 0);
                // The HTML colour string is parsed with System.Drawing and copied channel by
                // channel into a WPF Color, because the WPF brush needs that type.
                System.Drawing.Color TopMenuColor = System.Drawing.ColorTranslator.FromHtml("#FFE7DCFF");
                TopMenu.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TopMenuColor.A, TopMenuColor.R, TopMenuColor.G, TopMenuColor.B));
                PictureDock.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TopMenuColor.A, TopMenuColor.R, TopMenuColor.G, TopMenuColor.B));
            }
            else if (Mode == "GroupMode")
            {
                TagPanel.Visibility = System.Windows.Visibility.Visible;
                TagSetup_Btn.Visibility = System.Windows.Visibility.Visible;
                ManyLPpreset_Dock.Visibility = System.Windows.Visibility.Collapsed;
                TopMenuDock.Visibility = System.Windows.Visibility.Collapsed;
                PictureDock.Visibility = System.Windows.Visibility.Collapsed;
                PlayListGroup_Btn.Content = "グローバルプリセット";
                PresetGroupDock.Visibility = System.Windows.Visibility.Visible;
                TopGrroupDock.Visibility = System.Windows.Visibility.Visible;
                SetUpDock.Visibility = System.Windows.Visibility.Collapsed;

                PlayListGroup_Btn.Background = System.Windows.Media.Brushes.DeepSkyBlue;
                PlayListGroup_Btn.Foreground = System.Windows.Media.Brushes.Black;
                TopMenuDock.Margin = new Thickness(0, 0, 0, 0);
                System.Drawing.Color TopMenuColor = System.Drawing.ColorTranslator.FromHtml("#FFD8EDFF");
                TopMenu.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TopMenuColor.A, TopMenuColor.R, TopMenuColor.G, TopMenuColor.B));
                // In group mode the same colour goes to PresetGroup_Wrap rather than PictureDock,
                // which this mode hides.
                PresetGroup_Wrap.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TopMenuColor.A, TopMenuColor.R, TopMenuColor.G, TopMenuColor.B));
            }
            else if (Mode == "SystemSetUp")
            {
                TagPanel.Visibility = System.Windows.Visibility.Visible;
                TagSetup_Btn.Visibility = System.Windows.Visibility.Visible;
                ManyLPpreset_Dock.Visibility = System.Windows.Visibility.Collapsed;
                TopMenuDock.Visibility = System.Windows.Visibility.Collapsed;
                PictureDock.Visibility = System.Windows.Visibility.Collapsed;
                PlayListGroup_Btn.Content = "システムセットアップ";
                PresetGroupDock.Visibility = System.Windows.Visibility.Collapsed;
                TopGrroupDock.Visibility = System.Windows.Visibility.Collapsed;
                SetUpDock.Visibility = System.Windows.Visibility.Visible;

                PlayListGroup_Btn.Background = System.Windows.Media.Brushes.DeepSkyBlue;
                PlayListGroup_Btn.Foreground = System.Windows.Media.Brushes.Black;
                TopMenuDock.Margin = new Thickness(0, 0, 0, 0);
                // Setting Uid to "Off" makes the next PlayListGroup_Btn click open group mode.
                PlayListGroup_Btn.Uid = "Off";

                TopMenu.Background = System.Windows.Media.Brushes.Gainsboro;
            }
        }

        //LP画面(Uid "Off")からはGP画面へ、GP画面からは読込済みのLP画面へ戻る
        private void PlayListGroup_Btn_Click(object sender, RoutedEventArgs e)
        {
            // When the current preset is not in PicThumb_NotOrEnos_ListBox, the click does nothing
            // and Uid stays "On", so the group screen remains until a loaded preset is chosen.
            string Mode = null;
            if (PlayListGroup_Btn.Uid == "Off")
            {
                Mode = "GroupMode";
                ScreenModeChange_func(ref Mode);
                PlayListGroup_Btn.Uid = "On";
            }
            else if (PicThumb_NotOrEnos_ListBox.Items.Contains(LoadPresetList.Text))
            {
                // The MultiShowMode check decides which of the two picture layouts is restored.
                Mode = (MultiShowMode.IsChecked == true) ? "MultiplePicture" : "PictureMode";
                ScreenModeChange_func(ref Mode);
                PlayListGroup_Btn.Uid = "Off";
            }
        }

        //システムセットアップ画面へ
        private void TagSetup_Btn_Click(object sender, RoutedEventArgs e)
        {
            // The mode switch itself sets PlayListGroup_Btn.Uid to "Off", so nothing more is
            // needed here.
            string Mode = "SystemSetUp";
            ScreenModeChange_func(ref Mode);
        }

        private void SystemSetUp_InitializeComponent_func()
        {
            // Applies MM\SysF\SystemSetUp.txt line by line, then fills the external-program lists
            // from EXsoft_List.txt. Only the first four setup lines are used, and later lines are
            // ignored.
            Regex regex = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);
            string Read_A_SP = System.IO.Directory.GetCurrentDirectory();
            string setupFilePath = Read_A_SP + "\\MM\\SysF\\SystemSetUp.txt";
            if (File.Exists(setupFilePath))
            {
            }
            else
            {
                // A missing settings file is created empty, so no setting is applied and the
                // controls keep their defaults.
                StreamWriter TagNameList_sw_exsoft = new StreamWriter(setupFilePath);
                TagNameList_sw_exsoft.Close();
            }
            int setupLineNum = 1 ;
            
            using (StreamReader TagNameList_sr_special = new StreamReader(setupFilePath, System.Text.Encoding.GetEncoding("shift_jis")))
            {

                string Read_TagName_exsoft = "";
                while ((Read_TagName_exsoft = TagNameList_sr_special.ReadLine()) != null)
                {
                    if (setupLineNum == 1)
                    {
                        OpenLocalSetupNum_Cmb.Text = Read_TagName_exsoft;
                    }
                    else if (setupLineNum == 2)
                    {
                        Match GroupTagList_BootSetUp = regex.Match(Read_TagName_exsoft);
                        // "True" or "False" as the first token sets the check. Any other token
                        // leaves it as it was.
                        if ((GroupTagList_BootSetUp + "") == "True")
                        {
                            GroupTagList_BootSetUp_Check.IsChecked = true;
                        }
                        else if((GroupTagList_BootSetUp + "") == "False")
                        {
                            GroupTagList_BootSetUp_Check.IsChecked = false;
                        }
                        // Removing the first token and then the whitespace after it keeps the rest
                        // intact. "True My Group" yields "My Group", which is copied into three
                        // controls.
                        String key = System.Text.RegularExpressions.Regex.Replace(Read_TagName_exsoft, @"(^\S*)", "");
                        String keys = System.Text.RegularExpressions.Regex.Replace(key, @"(^\s*)", "");
                        GroupTagList_BootSetUp_Cmd.Text = keys;
                        GroupTagList_Combo.Text = keys;
                        TempStoreText_A.Text = keys;
                    }
                    else if (setupLineNum == 3)
                    {
                        Match WindowLayOutMatch = regex.Match(Read_TagName_exsoft);
                        // Only "Full" maximises the window and ticks フル表示. The four sizes are still
                        // parsed and applied either way.
                        if((WindowLayOutMatch + "") == "Full") { WindowState = System.Windows.WindowState.Maximized; }
                        WindowOrFull_Check.IsChecked = (WindowLayOutMatch + "") == "Full";
                        WindowOrFull_WindowLayoutSet_Text.Text = Read_TagName_exsoft;
                        // The fields after the layout keyword are read in the order Height, Width,
                        // Top, Left. For example, "Full 800 1200 10 20" sets Height 800, Width
                        // 1200, Top 10 and Left 20.
                        String key_2_str = System.Text.RegularExpressions.Regex.Replace(Read_TagName_exsoft, @"(^\S*)(\s*)", "");
                        Match heightMatch = regex.Match(key_2_str);
                        this.Height = System.Double.Parse(heightMatch + String.Empty);
                        key_2_str = System.Text.RegularExpressions.Regex.Replace(key_2_str, @"(^\S*)(\s*)", "");
                        Match widthMatch = regex.Match(key_2_str);
                        this.Width = System.Double.Parse(widthMatch + String.Empty);
                        key_2_str = System.Text.RegularExpressions.Regex.Replace(key_2_str, @"(^\S*)(\s*)", "");
                        Match topMatch = regex.Match(key_2_str);
                        this.Top = System.Double.Parse(topMatch + String.Empty);
                        key_2_str = System.Text.RegularExpressions.Regex.Replace(key_2_str, @"(^\S*)(\s*)", "");
                        Match leftMatch = regex.Match(key_2_str);
                        this.Left = System.Double.Parse(leftMatch + String.Empty);
                    }
                    else if (setupLineNum == 4)
                    {
                        Match GroupTagList_BootSetUp = regex.Match(Read_TagName_exsoft);
                        if ((GroupTagList_BootSetUp + "") == "True")
                        {
                            MacroPreset_BootSetUp_Check.IsChecked = true;
                        }
                        else if ((GroupTagList_BootSetUp + "") == "False")
                        {
                            MacroPreset_BootSetUp_Check.IsChecked = false;
                        }
                        String key = System.Text.RegularExpressions.Regex.Replace(Read_TagName_exsoft, @"(^\S*)", "");
                        String keys = System.Text.RegularExpressions.Regex.Replace(key, @"(^\s*)", "");
                        MacroPreset_BootSetUp_Cmd.Text = keys;
                        Macro_LPpreset_Load_Comb.Text = keys;
                    }
                     // The counter rises for every line read, so blank lines still use up a
                     // setting slot.
                     setupLineNum += 1;
                }
            }

            //外部ソフト
            string A_extxt = Read_A_SP + "\\MM\\SysF\\EXsoft_List.txt";
            if (File.Exists(A_extxt))
            {
            }
            else
            {
                // A missing program list is created empty, so the three combo boxes stay empty.
                StreamWriter TagNameList_sw_ex = new StreamWriter(A_extxt);
                TagNameList_sw_ex.Close();
            }
            StreamReader TagNameList_sr_ex = new StreamReader(A_extxt, System.Text.Encoding.GetEncoding("shift_jis"));

            string Read_TagName_ex = "";
            while ((Read_TagName_ex = TagNameList_sr_ex.ReadLine()) != null)
            {
                // Each line is one program path. The full path goes to ExternalSoft_ListCombo, and
                // a short label goes to the three local combo boxes.
                ExternalSoft_ListCombo.Items.Add(Read_TagName_ex);
                String filenameEX = System.IO.Path.GetFileNameWithoutExtension(Read_TagName_ex);
                // The label is the parent folder name, a dot, and the file name without extension.
                // For example, C:\Tools\Viewer\view.exe becomes "Viewer.view".
                DirectoryInfo parentDir = System.IO.Directory.GetParent(Read_TagName_ex);
                String parentDirname = System.IO.Path.GetFileNameWithoutExtension(parentDir + String.Empty);
                filenameEX = parentDirname + "." + filenameEX;
                LocalOpenSoftSet_Combo1.Items.Add(filenameEX);
                LocalOpenSoftSet_Combo2.Items.Add(filenameEX);
                LocalOpenSoftSet_Combo3.Items.Add(filenameEX);
            }
            TagNameList_sr_ex.Close();
        }

        ///テキスト内容をインライン表示 中くらいの文脈説明・解説/////////////////////////
        private void OpenLocalSetupNum_Cmb_LostFocus(object sender, RoutedEventArgs e)
        {
            // Any text other than 1 to 10 or 無制限 leaves the previous description in place.
            // SystemSetUpNotSaveInfo_CommonFunc runs in every case.
            if (OpenLocalSetupNum_Cmb.Text == "1")
            {
                SystemIndexText.Text = "ローカルプリセットの読み込み数上限を一つに限定します\nメモリの消費を極力抑えることができます\nローカルプリセットを開く時間が苦にならない人にもおすすめです";
            }
            else if (OpenLocalSetupNum_Cmb.Text == "2")
            {
                SystemIndexText.Text = "ローカルプリセット読込上限2\n「上限１」と「上限３」の中間くらいの説明\n";
            }
            else if (OpenLocalSetupNum_Cmb.Text == "3")
            {
                SystemIndexText.Text = "ローカルプリセット読込上限3\nメモリ使用量をそこそこにして多重起動モードも使いたい人は\nこの設定を使うとよいです\n一番バランスの良い設定値で、この設定がDefault値でもあります\n";
            }
            else if (OpenLocalSetupNum_Cmb.Text == "4")
            {
                SystemIndexText.Text = "ローカルプリセット読込上限4\n「上限３」と「上限５」の中間くらいの説明\n";
            }
            else if (OpenLocalSetupNum_Cmb.Text == "5")
            {
                SystemIndexText.Text = "ローカルプリセット読込上限5\n色々な作業を同時にしたい人むけの設定です\nプリセット内アイテム数によっては著しくメモリ使用量が上がるので注意が必要です\n";
            }
            else if (OpenLocalSetupNum_Cmb.Text == "6")
            {
                SystemIndexText.Text = "ローカルプリセット読込上限6\n読込上限６以降の設定はLPアイテムの総数によってはメモリ使用域が圧迫する可能性があります\n「上限５じゃちょっと物足りないかな？」向けの設定\n";
            }
            else if (OpenLocalSetupNum_Cmb.Text == "7")
            {
                SystemIndexText.Text = "ローカルプリセット読込上限7\n「上限６じゃちょっと物足りないかな？」向けの設定\n";
            }
            else if (OpenLocalSetupNum_Cmb.Text == "8")
            {
                SystemIndexText.Text = "ローカルプリセット読込上限8\n「上限７じゃちょっと物足りないかな？」向けの設定\n";
            }
            else if (OpenLocalSetupNum_Cmb.Text == "9")
            {
                SystemIndexText.Text = "ローカルプリセット読込上限9\n「上限８じゃちょっと物足りないかな？」向けの設定\n";
            }
            else if (OpenLocalSetupNum_Cmb.Text == "10")
            {
                SystemIndexText.Text = "ローカルプリセット読込上限10\nPix-Lunchのローカルプリセット最大読込設定値です\nこのソフトの特性を理解している上級者向けの設定です\nそうでない人は極力この設定を使用しないでください\nこのソフトはPCのメモリ使用の許容値を超えるとCPUリソースを\n使い始めます、CPUを使う所まで読み込むのは避けるべきです\nこのソフトの使い始めの内はタスクマネージャと睨めっこしながら\nどこまでアイテムを読み込めばCPUを使ってしまうのか調べるのも良いかもしれません";
            }
            else if (OpenLocalSetupNum_Cmb.Text == "無制限")
            {
                SystemIndexText.Text = "ローカルプリセットの読み込み数上限を設けません\n自動的にキャッシュが削除されないので、新しいローカルプリセットを\n開くたび使用メモリが増えていきます、\nリソースを解放するには手動でキャッシュを削除する必要があります\nメモリの使用領域が許容値を超えてしまうとソフトの不正終了や\nPCのフリーズの原因にもなり非常に危険です\nこのソフトの特性を十分理解している上級者向けの設定です";
            }
            // This call runs on every focus loss, whether or not the value matched one of the
            // cases above.
            SystemSetUpNotSaveInfo_CommonFunc();
        }

    }
}
