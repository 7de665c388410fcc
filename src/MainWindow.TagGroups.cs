/*
 * Builds and drives the group and tag-group parts of the main window: thumbnail tiles for each
 * group folder, the tag-group definition file, filtering of group tiles by six tag fields, and the
 * plus/minus counter that sets how many entries each group combo box offers. Data comes from text
 * files under the working directory (MM\SamP per group, MM\SysF for tag groups), read and written
 * as Shift_JIS, and is mirrored into list and combo controls. Controls made at run time get names
 * built as prefix + "____l_X_l____" and are registered, so later handlers find them again by
 * composing the same string. Tag-group lines have the form "Name   [タグA] value   [タグB] value…",
 * written by the edit button and parsed back by the sort routine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Text.RegularExpressions;


namespace Pix_Lunch
{
    public partial class MainWindow
    {
        private void LoadThumGroup(ref string ooNameLine , ref int TotalCount)
        {
            WrapPanel tGroup = new WrapPanel();
            // The "____l_Grid_l____" suffix is the key PresetLoad_Btn_func later uses with
            // FindName to show or hide this tile.
            tGroup.Name = ooNameLine + "____l_Grid_l____";
            tGroup.Width = 173;
            tGroup.Height = 195;
            System.Windows.Thickness pMargin = new Thickness(8, 5, 0, 0);
            tGroup.Margin = pMargin;
            tGroup.Background = Brushes.AliceBlue;
            string LocalDirectory = System.Environment.CurrentDirectory;
            string TotalNumFile =  @"\MM\SamP\" + ooNameLine + @"\" + @"@TotalNum.txt";
            string TotalNumPath = LocalDirectory + TotalNumFile;
            string tNum = ""; string tNum1 = ""; string tNum2 = "";
            // ② テキストファイルから内容を１行づつ読み込みます
            StreamReader NumReader = new StreamReader(TotalNumPath, System.Text.Encoding.GetEncoding("shift_jis"));
            // Only the first two lines of @TotalNum.txt are kept (tNum1, tNum2); any further lines
            // are read and ignored, and a one-line file leaves tNum2 empty.
            int Num = 1;
            while ((tNum = NumReader.ReadLine()) != null)
            {
                if (Num == 1) { tNum1 = tNum; }
                else if (Num == 2) { tNum2 = tNum; }
                Num++;
            }
            NumReader.Close();
            string miMarkTotalCount = "";
            // Zero-pads TotalCount to the digit width of the group count so labels line up, e.g.
            // 42 groups and TotalCount 7 gives "07", 150 groups and TotalCount 7 gives "007". The
            // string is only set in the cases listed; with 1000 or more groups, or fewer than 10
            // groups and TotalCount of 10 or more, it stays empty.
            int GroupCount = Group_ListBox.Items.Count;
            if (GroupCount < 10)
            {
                if (TotalCount < 10) { miMarkTotalCount = $"{ TotalCount }"; }
            }
            else if (GroupCount >= 10 && GroupCount < 100)
            {
               if (TotalCount < 10) { miMarkTotalCount = $"0{ TotalCount }"; }
               else if (TotalCount >= 10){ miMarkTotalCount = $"{ TotalCount }"; }
            }
            else if (GroupCount >= 100 && GroupCount < 1000)
            {
                if (TotalCount < 10) { miMarkTotalCount = $"00{ TotalCount }"; }
                else if (TotalCount >= 10 && TotalCount < 100) { miMarkTotalCount = $"0{ TotalCount }"; }
                else if (TotalCount >= 100) { miMarkTotalCount = $"{ TotalCount }"; }
            }
            Label tGlabel = new Label();
            tGlabel.Name = ooNameLine + "____l_Label_l____";
            // Label text is padded index, then the first file line after "未読込", then the second
            // after "Items".
            tGlabel.Content = miMarkTotalCount + "  未読込  " + $"{ tNum1 }" + "  Items " + $"{ tNum2 }";
            tGlabel.Foreground = Brushes.DarkBlue;
            tGlabel.Width = 165;
            tGlabel.FontSize = 10.5;
            System.Windows.Thickness lMargin = new Thickness(0, -4, 0, 0);
            tGlabel.Margin = lMargin;
            tGlabel.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;

            TextBox tGtext = new TextBox();
            tGtext.Name = ooNameLine + "____l_Text_l____";
            tGtext.Width = 169;
            tGtext.Height = 19;
            tGtext.FontSize = 11;
            tGtext.TextWrapping = System.Windows.TextWrapping.Wrap;
            tGtext.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            tGtext.Text = ooNameLine;
            System.Windows.Thickness textMargin = new Thickness(2,-4, 0, 0);
            tGtext.Margin = textMargin;

            Image tGimage = new Image();
            tGimage.Name = ooNameLine + "____l_Image_l____";
            string loadValue = @"\MM\SamP\" + ooNameLine + @"\" + "folder.jpg";
            string loadImagesPath = LocalDirectory + loadValue;
            // ② 画像を読み込む
            var wMemoryStream = new MemoryStream(File.ReadAllBytes(loadImagesPath));
            WriteableBitmap wWriteableBitmap = new WriteableBitmap(BitmapFrame.Create(wMemoryStream));
            wMemoryStream.Close();
            tGimage.Source = wWriteableBitmap;
            tGimage.Width = 150;
            // Left click opens the group, right click goes to GroupImage_RightClick, and leaving
            // the text box runs the rename handler with whatever the user typed.
            tGimage.PreviewMouseLeftButtonUp += GroupImage_LeftClick;
            tGtext.LostFocus += ChangeGroupPresetName_func; // タググループ改名
            System.Windows.Thickness iMargin = new Thickness(11, 4, 0, 0);
            tGimage.Margin = iMargin;
            tGimage.MouseRightButtonUp += GroupImage_RightClick;

            // Each child is registered under the tile's own namescope call and the tile under
            // PresetGroup_Wrap, so all four composed names become findable.
            PresetGroup_Wrap.Children.Add(tGroup);
            PresetGroup_Wrap.RegisterName(tGroup.Name, tGroup);
            tGroup.Children.Add(tGlabel);
            tGroup.RegisterName(tGlabel.Name, tGlabel);
            tGroup.Children.Add(tGtext);
            tGroup.RegisterName(tGtext.Name, tGtext);
            tGroup.Children.Add(tGimage);
            tGroup.RegisterName(tGimage.Name, tGimage);
        }
        /// <summary>
        /// Adds one placeholder item to the preset currently named in LoadPresetList, then sets its
        /// thumbnail and stored file by VoidType: "File" uses NoData.jpg, "Folder" uses
        /// VoidFolder.jpg, "VoidText" uses voidText.jpg. Any other VoidType only runs the
        /// LoadPicMicro step and the NoData copy.
        /// </summary>
        public void AddOneItems_func(ref string VoidType , ref string FolderName)
        {
            string loadThumImagePath = @"\@SystemIcon\NoData.jpg";
            string loadImagesPath = @"\@SystemIcon\NoData.jpg";
            string titleText = "File解説入力欄";
            string FilesStringFormat = "False";
            int rank = 1;
            string SortMode = "Normal";
            // LoadPicMicro is given the NoData icon paths and default title, format, rank and sort
            // values, so the new item starts as an empty entry.
            LoadPicMicro(ref loadThumImagePath, ref loadImagesPath, ref titleText, ref FilesStringFormat, ref rank, ref SortMode);
            string LocalDirectory = System.Environment.CurrentDirectory;
            string PresetLoadList = LoadPresetList.Text;
            string Filepath = LocalDirectory + loadImagesPath;
            string TargetfPath = LocalDirectory + @"\MM\SamP\" + PresetLoadList + @"\￥@SystemIcon￥NoData.jpg" + ".jpg";
            // The copy into the preset folder runs only when the target is absent, and then
            // overwrites nothing.
            if (File.Exists(TargetfPath)){ }else{ System.IO.File.Copy(Filepath, TargetfPath, true); }

            // Walks the named controls grid → title stack → TPtext box; the text of that box is
            // appended to the image and pass names, so the lookups find the controls of the item
            // LoadPicMicro just added. Any missing name makes FindName return null and the next
            // cast or member access throw.
            string firstImageName = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel PresetGrid = (WrapPanel)PictureWrap.FindName(firstImageName);

            string textboxname = LoadPresetList.Text + "____l_TittleStack_l____";
            StackPanel TitleStack = (StackPanel)PresetGrid.FindName(textboxname);

            string textname = LoadPresetList.Text + "____l_TPtext_l____";
            TextBox textboxValue = (TextBox)TitleStack.FindName(textname);

            string findGimagename = LoadPresetList.Text + "____l_Image_l____" + textboxValue.Text;
            string addValue = "All";
            LocalDirectory = System.Environment.CurrentDirectory;
            string filepath1 = LocalDirectory + @"\MM\SamP";
            string filepath2 = @"\" + LoadPresetList.Text + @"\";
            string filepath3 = LocalDirectory + @"\@SystemIcon";
            string passName = LoadPresetList.Text + "____l_Pass_l____" + textboxValue.Text;
            // The "Pass" text box holds what the item refers to; it becomes "NoData" for files or
            // FolderName for the other two types.
            TextBox textboxValue2 = (TextBox)PresetGrid.FindName(passName);
            string loadImagesPath2 = "";
            if (VoidType == "File")
            {
                loadImagesPath2 = LocalDirectory + @"\@SystemIcon\NoData.jpg";
                AttcthThumnail(ref loadImagesPath2, ref findGimagename, ref addValue);
                System.IO.File.Copy(filepath3 + @"\NoData.jpg", filepath1 + filepath2 + "NoData.jpg", true);
                textboxValue2.Text = "NoData";
            }
            else if(VoidType == "Folder")
            {
                loadImagesPath2 = LocalDirectory + @"\@SystemIcon\VoidFolder.jpg";
                AttcthThumnail(ref loadImagesPath2, ref findGimagename, ref addValue);
                // The stored copy is named from FolderName as returned by MetaChange_Lt.setMeta,
                // with ".jpg" added, while the pass box keeps the untransformed FolderName.
                string oText = MetaChange_Lt.setMeta(FolderName);
                System.IO.File.Copy(filepath3 + @"\VoidFolder.jpg", filepath1 + filepath2 + oText+ ".jpg", true);
                textboxValue2.Text = FolderName;
            }
            else if (VoidType == "VoidText")
            {
                loadImagesPath2 = LocalDirectory + @"\@SystemIcon\voidText.jpg";
                AttcthThumnail(ref loadImagesPath2, ref findGimagename, ref addValue);
                string oText = MetaChange_Lt.setMeta(FolderName);
                System.IO.File.Copy(filepath3 + @"\voidText.jpg", filepath1 + filepath2 + oText+ ".jpg", true);
                textboxValue2.Text = FolderName;
            }
        }

        /// <summary>
        /// Adds an empty File item to the current preset, then calls NOT_SAVE_PRESET.
        /// </summary>
        public void AddGroupTest_Click(object sender, RoutedEventArgs e)
        {
            string inVoidType = "File"; string inFolderName = ""; 
            AddOneItems_func(ref inVoidType , ref inFolderName);
            NOT_SAVE_PRESET();
        }

        /// <summary>
        /// Saves the tag-group definition typed in GroupTagList_Edit_Txt together with the six
        /// current tag fields as one line of MM\SysF\TagGroup__Group.txt, then reloads the edit
        /// list and both name combos from the written lines.
        /// </summary>
        private void GroupTagList_Edit_Btn_Click(object sender, RoutedEventArgs e)
        {
            string GtagName = GroupTagList_Edit_Txt.Text;
            // The pattern captures the leading run of non-whitespace, i.e. the group name at the
            // start of a stored line.
            Regex r = new Regex("(^\\S*)", RegexOptions.IgnoreCase);
            // Checks run in order: any whitespace, then any non-word character, then empty; an
            // empty name passes the first two tests and is caught by the third.
            if (Regex.IsMatch(GtagName, @"(\s)" )){MessageBox.Show("空白文字は使用できません");return;}//空白文字判定
            else if (Regex.IsMatch(GroupTagList_Edit_Txt.Text ?? "", @"(\W *)")){MessageBox.Show("記号文字は使えません");return;}//記号文字判定
            else if (GtagName == ""){MessageBox.Show("作成欄が空欄です、テキストボックスに文字を入力してください");return;}
            string GCDirectory = System.Environment.CurrentDirectory;
            string tagTextA = TagList_A.Text; string tagTextB = TagList_B.Text; string tagTextC = TagList_C.Text; string tagTextD = TagList_D.Text; string tagTextE = TagList_E.Text; string tagTextF = TagList_F.Text;
            // Each non-empty field gets its "[タグX] " label; the label holds no whitespace so the
            // parser can split label and value on whitespace. Empty fields add nothing but still
            // leave their "   " separator.
            if (tagTextA == "") { tagTextA =""; } else { tagTextA = "[タグA] " + tagTextA; }
            if (tagTextB == "") { tagTextB =""; } else { tagTextB = "[タグB] " + tagTextB; }
            if (tagTextC == "") { tagTextC =""; } else { tagTextC = "[タグC] " + tagTextC; }
            if (tagTextD == "") { tagTextD =""; } else { tagTextD = "[タグD] " + tagTextD; }
            if (tagTextE == "") { tagTextE =""; } else { tagTextE = "[タグE] " + tagTextE; }
            if (tagTextF == "") { tagTextF =""; } else { tagTextF = "[タグF] " + tagTextF; }
            string wGroupTagList = GtagName + "   "
                                 + tagTextA + "   "
                                 + tagTextB + "   "
                                 + tagTextC + "   "
                                 + tagTextD + "   "
                                 + tagTextE + "   "
                                 + tagTextF;
            var list = new List<string>();
            // The new line goes first in the list, before every line already in the file, so in
            // the add case it ends up at the top of the file and lists.
            list.Add(wGroupTagList);

            string GTagLoadValue = @"\MM\SysF\" + @"TagGroup__Group" + ".txt";
            string GTLoadImagesPath = GCDirectory + GTagLoadValue;
            // Creates an empty file when none exists so the reader below has something to open.
            if (File.Exists(GTLoadImagesPath)){}else{ StreamWriter writer = new StreamWriter(GTLoadImagesPath); writer.Close(); }
            string  rGline = "";
            StreamReader rGReader = new StreamReader(GTLoadImagesPath, System.Text.Encoding.GetEncoding("shift_jis"));
            while ((rGline = rGReader.ReadLine()) != null){list.Add(rGline);}
            rGReader.Close();
            // Counts lines whose leading name equals the new one; the new line always matches
            // itself, so 1 means the name is new and 2 means one stored line already uses it. Any
            // other count, such as a name stored twice already, takes neither branch and writes
            // nothing.
            Match m = r.Match(wGroupTagList);
            int dpcheck = 0;
            foreach (string s in list)
            {
                Match p = r.Match(s);
                if ($"{p}" == $"{m}")
                {
                    dpcheck++;
                }
            }
            if (dpcheck == 2)
            {
                MessageBoxResult result = MessageBox.Show("「はい」上書き「いいえ」キャンセル" , "同名のタググループが存在します、上書きしますか？" ,MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes){
                    var slist = new List<string>();
                    string  EditName = GroupTagList_Edit_Txt.Text ;
                    // The overwrite list is rebuilt from GroupTagList_Edit_List rather than the
                    // file, swapping in the new line wherever an item's leading name equals the
                    // typed name and keeping every other item in place.
                    string[] myarray = GroupTagList_Edit_List.Items.Cast<string>().ToArray();
                    foreach (string s in myarray)
                    {
                        Match p = r.Match(s);
                        if (EditName == $"{p}")
                        {
                            slist.Add(wGroupTagList);
                        }
                        else
                        {
                            slist.Add(s);
                        }
                    }
                    string wGLoadValue = @"\MM\SysF\" + @"TagGroup__Group" + ".txt";
                    string wGLoadImagesPath = GCDirectory + wGLoadValue;
                    // Opening with append false and writing "" truncates the file; it is then
                    // reopened in append mode and every line is written back.
                    StreamWriter GroupsWriterClear = new StreamWriter(wGLoadImagesPath,false , System.Text.Encoding.GetEncoding("shift_jis"));
                    GroupsWriterClear.Write("");
                    GroupsWriterClear.Close();
                    StreamWriter GroupsWriterWrite = new StreamWriter(wGLoadImagesPath, true, System.Text.Encoding.GetEncoding("shift_jis"));
                    // The three controls are cleared and refilled in the same loop that writes the
                    // file, so they hold exactly the lines now stored.
                    GroupTagList_Combo.Items.Clear();
                    GroupTagList_BootSetUp_Cmd.Items.Clear();
                    GroupTagList_Edit_List.Items.Clear();
                    foreach (string s in slist)
                    {
                        GroupsWriterWrite.WriteLine(s);
                        GroupTagList_Edit_List.Items.Add(s);
                        Match p5 = r.Match(s);
                        // The combos receive the Match objects; their ToString is the captured
                        // name, which is what the combos show and what later comparisons against
                        // Combo.Text see.
                        GroupTagList_Combo.Items.Add(p5);
                        GroupTagList_BootSetUp_Cmd.Items.Add(p5);
                    }
                    GroupsWriterWrite.Close();
                }
                else if (result == MessageBoxResult.No){}
            }
            else if(dpcheck == 1)
            {
                string wGLoadValue = @"\MM\SysF\" + @"TagGroup__Group" + ".txt";
                string wGLoadImagesPath = GCDirectory + wGLoadValue;
                StreamWriter GroupsWriterClear = new StreamWriter(wGLoadImagesPath,false , System.Text.Encoding.GetEncoding("shift_jis"));
                GroupsWriterClear.Write("");
                GroupsWriterClear.Close();
                StreamWriter GroupsWriterWrite = new StreamWriter(wGLoadImagesPath, true, System.Text.Encoding.GetEncoding("shift_jis"));
                GroupTagList_Combo.Items.Clear();
                GroupTagList_BootSetUp_Cmd.Items.Clear();
                GroupTagList_Edit_List.Items.Clear();
                foreach (string s in list) //グループタグ設定
                {
                    GroupsWriterWrite.WriteLine(s);
                    GroupTagList_Edit_List.Items.Add(s);
                    Match p4 = r.Match(s);
                    GroupTagList_Combo.Items.Add(p4);
                    GroupTagList_BootSetUp_Cmd.Items.Add(p4);
                }
                GroupsWriterWrite.Close();
            }
        }

        /// <summary>
        /// Opening the edit drop-down resets the selection to the first entry, marks the close
        /// button Uid "Open" and moves keyboard focus to that button while the drop-down is forced
        /// open.
        /// </summary>
        private void GroupTagList_Edit_Cmd_DropDownOpened(object sender, EventArgs e)
        {
            GroupTagList_Edit_Cmd.SelectedIndex = 0;
            GroupTagList_EditClose.Uid = "Open";
            GroupTagList_Edit_Cmd.IsDropDownOpen = true;
            System.Windows.Input.Keyboard.Focus(GroupTagList_EditClose);
        }

        /// <summary>
        /// While the Uid flag is "Open", losing focus reopens the drop-down, so it stays visible
        /// until GroupTagList_EditClose_Click sets the flag to "Close".
        /// </summary>
        private void GroupTagList_Edit_Cmd_LostFocus(object sender, RoutedEventArgs e)
        {
            GroupTagList_Edit_Cmd.SelectedIndex = 0;
            if (GroupTagList_EditClose.Uid == "Open")
            {
                GroupTagList_Edit_Cmd.IsDropDownOpen = true;
            }
            else if (GroupTagList_EditClose.Uid == "Close")
            {
                GroupTagList_Edit_Cmd.IsDropDownOpen = false;
            }
        }

        /// <summary>
        /// Sets the flag that lets the drop-down stay shut, closes it and parks focus on
        /// TopGrroupDock.
        /// </summary>
        private void GroupTagList_EditClose_Click(object sender, RoutedEventArgs e)
        {
            GroupTagList_EditClose.Uid = "Close";
            GroupTagList_Edit_Cmd.IsDropDownOpen = false ;
            System.Windows.Input.Keyboard.Focus(TopGrroupDock);
        }

        /// <summary>
        /// Copies the chosen tag-group name into the edit box, so pressing the edit button with the
        /// same name goes down the overwrite path.
        /// </summary>
        private void GroupTagList_Combo_LostFocus(object sender, RoutedEventArgs e)
        {
            GroupTagList_Edit_Txt.Text = GroupTagList_Combo.Text;
        }
        /// <summary>
        /// Fills GroupTagList_Edit_List with the full lines of TagGroup__Group.txt and both name
        /// combos with each line's leading name. It adds to whatever the controls already hold
        /// without clearing them, and StreamReader throws when the file does not exist.
        /// </summary>
        public void TagGroupBootWrite()
        {
            string GCDirectory = System.Environment.CurrentDirectory;
            string GTagLoadValue = @"\MM\SysF\" + @"TagGroup__Group" + ".txt";
            string GTLoadImagesPath = GCDirectory + GTagLoadValue;
            StreamReader GroupsReader = new StreamReader(GTLoadImagesPath, System.Text.Encoding.GetEncoding("shift_jis"));
            string GTLine = "";
            Regex r = new Regex("(^\\S*)", RegexOptions.IgnoreCase);
            while ((GTLine = GroupsReader.ReadLine()) != null) //グループタグ設定
            {
                GroupTagList_Edit_List.Items.Add(GTLine);
                Match m = r.Match(GTLine);
                GroupTagList_Combo.Items.Add(m);
                GroupTagList_BootSetUp_Cmd.Items.Add(m);
            }
            GroupsReader.Close();
        }
        /// <summary>
        /// Finds the stored line whose leading name equals GroupTagList_Combo.Text and copies its
        /// labelled values into TagList_A…F; fields whose label is not in the line are cleared.
        /// With an empty combo text it returns and leaves the fields untouched.
        /// </summary>
        public void TagGroup_SortAct_Btn_func()
        {
            if (GroupTagList_Combo.Text != "")
            {
                Regex r2 = new Regex("(^\\S*)", RegexOptions.IgnoreCase);
                string FoundTagA = "";
                string FoundTagB = "";
                string FoundTagC = "";
                string FoundTagD = "";
                string FoundTagE = "";
                string FoundTagF = "";
                string[] myarray = GroupTagList_Edit_List.Items.Cast<string>().ToArray();
                foreach(string s in myarray)
                {
                    Match m = r2.Match(s);
                    if ($"{ m }" == GroupTagList_Combo.Text)
                    {
                        string GdefineValue = s;
                        // Strips the group name and the whitespace after it, leaving "[タグA] value
                        // [タグB] value…".
                        GdefineValue = Regex.Replace(GdefineValue, @"(^\S*)", ""); GdefineValue = Regex.Replace(GdefineValue, @"(^\s*)", "");
                        // Each pass takes two tokens: t1 the label and t2 the value, removing
                        // both. Since leading whitespace is trimmed after every removal, each pass
                        // consumes at least one token and the loop ends. Example: "Cats   [タグA]
                        // red   [タグC] big" sets A to "red" and C to "big", and B, D, E, F are then
                        // cleared.
                        while ( GdefineValue != "")
                        {
                            Match t1 = r2.Match(GdefineValue);
                            GdefineValue = Regex.Replace(GdefineValue, @"(^\S*)", ""); GdefineValue = Regex.Replace(GdefineValue, @"(^\s*)", "");
                            Match t2 = r2.Match(GdefineValue);
                            // A value holding a space keeps only its first word here, and the
                            // later words are then consumed as if they were label/value pairs; a
                            // token that is no known label sets nothing.
                            if ($"{t1}" == "[タグA]"){TagList_A.Text = $"{ t2 }";FoundTagA = "TagName_Micro";}
                            else if ($"{t1}" == "[タグB]"){TagList_B.Text = $"{ t2 }";FoundTagB = "TagName_Micro";}
                            else if ($"{t1}" == "[タグC]"){TagList_C.Text = $"{ t2 }";FoundTagC = "TagName_Micro";}
                            else if ($"{t1}" == "[タグD]"){TagList_D.Text = $"{ t2 }";FoundTagD = "TagName_Micro";}
                            else if ($"{t1}" == "[タグE]"){TagList_E.Text = $"{ t2 }";FoundTagE = "TagName_Micro";}
                            else if ($"{t1}" == "[タグF]"){TagList_F.Text = $"{ t2 }";FoundTagF = "TagName_Micro";}
                            GdefineValue = Regex.Replace(GdefineValue, @"(^\S*)", ""); GdefineValue = Regex.Replace(GdefineValue, @"(^\s*)", "");
                        }
                    }
                }
                // The Found flags only record whether a label appeared; any field whose label was
                // not met in a matching line is emptied.
                if (FoundTagA == ""){ TagList_A.Text = ""; }
                if(FoundTagB == ""){ TagList_B.Text = ""; }
                if(FoundTagC == ""){ TagList_C.Text = ""; }
                if(FoundTagD == ""){ TagList_D.Text = ""; }
                if(FoundTagE == ""){ TagList_E.Text = ""; }
                if(FoundTagF == ""){ TagList_F.Text = ""; }
            }
            else if (GroupTagList_Combo.Text == ""){return;}
        }
        /// <summary>
        /// Loads the selected tag group into the six fields first, then filters the group tiles by
        /// them.
        /// </summary>
        private void SearchGroupTag_Btn_Click(object sender, RoutedEventArgs e)
        {
            TagGroup_SortAct_Btn_func();
            PresetLoad_Btn_func();
        }
        /// <summary>
        /// Clears the tag-group name and all six fields, which makes PresetLoad_Btn_func show every
        /// tile.
        /// </summary>
        private void GPpreset_AllShow_Click(object sender, RoutedEventArgs e)
        {
            GroupTagList_Combo.Text = "";
            TagList_A.Text = ""; TagList_B.Text = ""; TagList_C.Text = ""; TagList_D.Text = ""; TagList_E.Text = ""; TagList_F.Text = "";
            PresetLoad_Btn_func();
        }
        public void PresetLoad_Btn_func()
        {
            string ALoad = TagList_A.Text;  string BLoad = TagList_B.Text;  string CLoad = TagList_C.Text;
            string DLoad = TagList_D.Text;  string ELoad = TagList_E.Text;  string FLoad = TagList_F.Text;
            string LocalDirectory = System.Environment.CurrentDirectory;

                if (ALoad == "" && BLoad == "" && CLoad == "" && DLoad == "" && ELoad == "" && FLoad == "")
                {
                    string[] myarray2 = Group_ListBox.Items.Cast<string>().ToArray();
                    foreach (string s in myarray2)
                    {
                        // Assumes each list entry has a tile registered as name +
                        // "____l_Grid_l____"; a missing tile gives null and the Visibility
                        // assignment throws.
                        WrapPanel GLoadGroup = (WrapPanel)PictureWrap.FindName(s + "____l_Grid_l____");
                        GLoadGroup.Visibility = Visibility.Visible;
                        continue;
                    }
                    return;
                }

            string[] myarray = Group_ListBox.Items.Cast<string>().ToArray();
            foreach (string s in myarray)
            {
                string loadValue = @"\MM\SamP\" + s + @"\" + "@Thumbnail.txt";
                string loadImagesPath = LocalDirectory + loadValue;
                string Pline = "";
                string GOConfirm = "Off";
                StreamReader GPnameReader = new StreamReader(loadImagesPath, System.Text.Encoding.GetEncoding("shift_jis"));

                while ((Pline = GPnameReader.ReadLine()) != null)
                {
                    // Blank lines are skipped before the comparison, so empty filter fields cannot
                    // match them; otherwise a blank line would equal every empty field.
                    if (Pline == "") { continue; }
                    else if (Pline == ALoad || Pline == BLoad || Pline == CLoad || Pline == DLoad || Pline == ELoad || Pline == FLoad)
                    {
                        // The loop keeps reading after a match; GOConfirm only records that at
                        // least one line matched.
                        WrapPanel GLoadGroup = (WrapPanel)PictureWrap.FindName(s + "____l_Grid_l____");
                        GLoadGroup.Visibility = Visibility.Visible;
                        GOConfirm = "On";
                        continue;
                    }
                }
                GPnameReader.Close();
                // Tiles with no matching line are collapsed, which also hides any tile a previous
                // filter had shown.
                if (GOConfirm == "Off")
                {
                    WrapPanel GLoadGroup = (WrapPanel)PictureWrap.FindName(s + "____l_Grid_l____");
                    GLoadGroup.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void PresetLoad_Btn_Click(object sender, RoutedEventArgs e)
        {
            PresetLoad_Btn_func();
        }
        /// <summary>
        /// Inserts the message at index 0 so the newest entry is on top, prefixed with local time
        /// as "[ Y年M月D日H時M分 ]" without zero padding (a time of 9:05 gives "9時5分").
        /// </summary>
        private void InputLogMessage(ref string Inputtext)
        {
            System.DateTime dt = System.DateTime.Now;
            int Year = dt.Year; int Mons = dt.Month; int Day = dt.Day; int Hour = dt.Hour; int Minute = dt.Minute;
            string TotalTime = $"{Year}年{Mons}月{Day}日{Hour}時{Minute}分";
            PlayLogIndex_List.Items.Insert(0, "[ " + TotalTime + " ]" + Inputtext);
        }
        /// <summary>
        /// Double-clicking toggles the log between heights 20 and 100; any height other than
        /// exactly 20 goes back to 20.
        /// </summary>
        private void PlayLogIndex_List_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            double oIndexValue = PlayLogIndex_List.Height;
            if (oIndexValue == 20){PlayLogIndex_List.Height = 100;}
            else {PlayLogIndex_List.Height = 20;}
        }
        /// <summary>
        /// Reads the item count N from the preset's TPtext box and, for each combo "Gcombo1" to
        /// "GcomboN", adds or removes numeric entries until its item count equals PluMinCombo's. N
        /// of 0 skips the loop; text that is not a whole number makes int.Parse throw.
        /// </summary>
        private void PlusMinusComboCounterCommon_func()
        {
            string firstImageName = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel PresetGrid = (WrapPanel)PictureWrap.FindName(firstImageName);

            string textboxname = LoadPresetList.Text + "____l_TittleStack_l____";
            StackPanel TitleStack = (StackPanel)PresetGrid.FindName(textboxname);

            string textname = LoadPresetList.Text + "____l_TPtext_l____";
            TextBox textboxValue = (TextBox)TitleStack.FindName(textname);

            int currentValue1 = int.Parse(textboxValue.Text);
            int currentValue2 = 1;

            // The loop runs while currentValue2 is 1…N and stops once it reaches N + 1.
            while (!(currentValue1 + 1 == currentValue2))
            {
                string groupComboValue = LoadPresetList.Text + "____l_Gcombo_l____" + $"{currentValue2}";
                ComboBox groupCombo = (ComboBox)PresetGrid.FindName(groupComboValue);

                int gcBoxValue1 = groupCombo.Items.Count;
                int gcValue1 = PluMinCombo.Items.Count;
                int gcValue2 = gcValue1 - gcBoxValue1;

                // Negative difference means the combo has more entries than the counter: the last
                // one, whose value equals the item count, is removed each pass. Example: counter
                // 3, combo 1…5 showing 5 removes 5 (first resetting selection to index 0) and then
                // 4.
                if (gcValue2 < 0)
                {
                    while (!(gcValue1 == gcBoxValue1))
                    {
                        gcBoxValue1--;
                        int comboSelfIndex = groupCombo.Items.Count;
                        // groupCombo.Text must parse as an integer here; the selection is moved to
                        // the first entry before removing the entry that is currently shown.
                        int groupComboText = int.Parse(groupCombo.Text);
                        if (comboSelfIndex == groupComboText) { groupCombo.SelectedIndex = 0; }
                        groupCombo.Items.Remove(comboSelfIndex);
                    }
                }
                else if (gcValue2 > 0)
                {
                    // Positive difference appends the next numbers, e.g. combo with 2 entries and
                    // counter 4 gets 3 and 4.
                    while (!(gcValue1 == gcBoxValue1))
                    {
                        gcBoxValue1++;
                        groupCombo.Items.Add(gcBoxValue1);
                    }
                }
                else if (gcValue2 == 0) { }
                currentValue2++;
            }
        }
        /// <summary>
        /// Raises the counter maximum by one: PluMinCombo gets the next number (1 when empty), its
        /// text and the preset's GTPtext box are set to the new item count, every group combo is
        /// resized to match, then NOT_SAVE_PRESET is called.
        /// </summary>
        private void Plus_Group_Click(object sender, RoutedEventArgs e)
        {
            // プラスマイナスの最大数変更処理
            string firstImageName = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel PresetGrid = (WrapPanel)PictureWrap.FindName(firstImageName);

            string textboxname = LoadPresetList.Text + "____l_TittleStack_l____";
            StackPanel TitleStack = (StackPanel)PresetGrid.FindName(textboxname);

            string textname = LoadPresetList.Text + "____l_GTPtext_l____";
            TextBox textboxValue = (TextBox)TitleStack.FindName(textname);

            int gcBoxValue1 = PluMinCombo.Items.Count;
            if (gcBoxValue1 == 0)
            {
                PluMinCombo.Items.Add(1);
                gcBoxValue1 = 1;
                textboxValue.Text = $"{gcBoxValue1}";
            }
            else
            {
                gcBoxValue1++;
                PluMinCombo.Items.Add(gcBoxValue1);
                textboxValue.Text = $"{gcBoxValue1}";
            }
            // After the branch the shown value is always the item count, so the values set just
            // above are replaced by the same number.
            int comboSelfIndex = PluMinCombo.Items.Count;
            PluMinCombo.Text = $"{comboSelfIndex}";
            textboxValue.Text = $"{comboSelfIndex}";
            PlusMinusComboCounterCommon_func();//共通機能関数

            NOT_SAVE_PRESET();//更新保存
        }
        /// <summary>
        /// Lowers the counter maximum by one, never below one entry: with 0 or 1 entries it returns
        /// without change.
        /// </summary>
        private void Minus_Group_Click(object sender, RoutedEventArgs e)
        {
            // プラスマイナスの最大数変更処理
            int gcBoxValue1 = PluMinCombo.Items.Count;
            if (gcBoxValue1 == 0) { return; }
            else if (gcBoxValue1 == 1) { return; }
            else
            {
                // Entries are the integers 1…count, so removing the value equal to the count
                // removes the last one; the new last entry is then selected.
                PluMinCombo.Items.Remove(gcBoxValue1);   // 減らす１個分
                gcBoxValue1 = PluMinCombo.Items.Count;
                PluMinCombo.SelectedIndex = gcBoxValue1 - 1;
                string firstImageName = LoadPresetList.Text + "____l_GroupGrid_l____";
                WrapPanel PresetGrid = (WrapPanel)PictureWrap.FindName(firstImageName);

                string textboxname = LoadPresetList.Text + "____l_TittleStack_l____";
                StackPanel TitleStack = (StackPanel)PresetGrid.FindName(textboxname);

                string textname = LoadPresetList.Text + "____l_GTPtext_l____";
                TextBox textboxValue = (TextBox)TitleStack.FindName(textname);

                // GTPtext is kept equal to the remaining entry count before the group combos are
                // resized.
                textboxValue.Text = $"{gcBoxValue1}";

                PlusMinusComboCounterCommon_func();//共通機能関数

                NOT_SAVE_PRESET();//更新保存
            }
        }

        /// <summary>
        /// Each of the four Edit_ handlers shows its own editor panel (two tag list wraps, or the
        /// setup wrap), collapses the other five and sets the header text, so only one section is
        /// visible at a time.
        /// </summary>
        private void Edit_TagAB_Click(object sender, RoutedEventArgs e)
        {
            Tag_A_ListBox_Wrap.Visibility = Visibility.Visible;
            Tag_B_ListBox_Wrap.Visibility = Visibility.Visible;
            Tag_C_ListBox_Wrap.Visibility = Visibility.Collapsed;
            Tag_D_ListBox_Wrap.Visibility = Visibility.Collapsed;
            Tag_E_ListBox_Wrap.Visibility = Visibility.Collapsed;
            Tag_F_ListBox_Wrap.Visibility = Visibility.Collapsed;
            SystemSetUp_Wrap.Visibility = Visibility.Collapsed;
            SystemIndexText.Text = "タグAとBの編集";
        }

        private void Edit_TagCD_Click(object sender, RoutedEventArgs e)
        {
            Tag_A_ListBox_Wrap.Visibility = Visibility.Collapsed;
            Tag_B_ListBox_Wrap.Visibility = Visibility.Collapsed;
            Tag_C_ListBox_Wrap.Visibility = Visibility.Visible;
            Tag_D_ListBox_Wrap.Visibility = Visibility.Visible;
            Tag_E_ListBox_Wrap.Visibility = Visibility.Collapsed;
            Tag_F_ListBox_Wrap.Visibility = Visibility.Collapsed;
            SystemSetUp_Wrap.Visibility = Visibility.Collapsed;
            SystemIndexText.Text = "タグCとDの編集";
        }

        private void Edit_TagEF_Click(object sender, RoutedEventArgs e)
        {
            Tag_A_ListBox_Wrap.Visibility = Visibility.Collapsed;
            Tag_B_ListBox_Wrap.Visibility = Visibility.Collapsed;
            Tag_C_ListBox_Wrap.Visibility = Visibility.Collapsed;
            Tag_D_ListBox_Wrap.Visibility = Visibility.Collapsed;
            Tag_E_ListBox_Wrap.Visibility = Visibility.Visible;
            Tag_F_ListBox_Wrap.Visibility = Visibility.Visible;
            SystemSetUp_Wrap.Visibility = Visibility.Collapsed;
            SystemIndexText.Text = "タグEとFの編集";
        }

        private void Edit_SystemSetUp_Click(object sender, RoutedEventArgs e)
        {
            Tag_A_ListBox_Wrap.Visibility = Visibility.Collapsed;
            Tag_B_ListBox_Wrap.Visibility = Visibility.Collapsed;
            Tag_C_ListBox_Wrap.Visibility = Visibility.Collapsed;
            Tag_D_ListBox_Wrap.Visibility = Visibility.Collapsed;
            Tag_E_ListBox_Wrap.Visibility = Visibility.Collapsed;
            Tag_F_ListBox_Wrap.Visibility = Visibility.Collapsed;
            SystemSetUp_Wrap.Visibility = Visibility.Visible;
            SystemIndexText.Text = "システムセットアップ";
        }


        /// <summary>
        /// Deletes the first selected entry from the tag list named oList, found through the wrap
        /// named oList + "_Wrap", and turns the matching oList + "_Save" button red with "未保存".
        /// Nothing happens without a selection.
        /// </summary>
        private void NewBtn_Delete_func(ref string oList)
        {
            WrapPanel ListWrap = (WrapPanel)System_Wrap.FindName(oList + "_Wrap");
            ListBox TagList = (ListBox)ListWrap.FindName(oList);
            if (TagList.SelectedItems.Count == 0) { return; }
            object oTest = TagList.SelectedItems[0];
            // An entry that is the empty string is refused with a message; "as string" gives null
            // for non-string items, so those are deleted normally.
            if (oTest as string == ""){ MessageBox.Show("それをすてるなんてとんでもない！");return;}
            else
            {
                TagList.Items.Remove(TagList.SelectedItems[0]);
                Button SaveButton = (Button)ListWrap.FindName(oList + "_Save");
                SaveButton.Content = "未保存";
                SaveButton.Foreground = Brushes.Red;
            }
        }

        /// <summary>
        /// Each Tag_X_Delete handler passes its list name, which must match the names used by the
        /// wrap, list and save button controls.
        /// </summary>
        private void Tag_A_Delete_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_A_ListBox";
            NewBtn_Delete_func(ref oList);
        }
        private void Tag_B_Delete_Click(object sender, RoutedEventArgs e)
        {           
            string oList = "Tag_B_ListBox";
            NewBtn_Delete_func(ref oList);
        }
        private void Tag_C_Delete_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_C_ListBox";
            NewBtn_Delete_func(ref oList);
        }
        private void Tag_D_Delete_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_D_ListBox";
            NewBtn_Delete_func(ref oList);
        }
        private void Tag_E_Delete_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_E_ListBox";
            NewBtn_Delete_func(ref oList);
        }
        private void Tag_F_Delete_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_F_ListBox";
            NewBtn_Delete_func(ref oList);
        }
    }
}
