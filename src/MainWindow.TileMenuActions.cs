/*
 * Carries out the actions offered by a tile's context menu on a preset's tiles. Each handler
 * starts from the clicked image name that Image_RightClick left in InText__p, such as
 * "P____l_Image_l____12". It swaps the "____l_Image_l____" marker for another marker to reach that
 * tile's path box, lock checkbox, grid or image. In multi-show mode most handlers first make the
 * clicked tile's preset current through LoadPresetList, Edit_ManyLPpreset_Select and
 * OptimizationLocalPreset_Light, because later names are built from LoadPresetList.Text. Thumbnail
 * work reads and writes jpg files under the working directory's MM folder, then reloads them into
 * the tile's image control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using System.IO;
using Microsoft.VisualBasic.FileIO;

namespace Pix_Lunch
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Renders the item's name over its sample thumbnail and saves the result back as the
        /// thumbnail. qClickItem is a control name; its "____l_Image_l____" part is mapped to the
        /// matching "____l_Pass_l____" text box holding the item's path.
        /// </summary>
        public void IndexNameImageWrite_Func(ref string qClickItem, ref string LoGoText)
        {
            // Both callers shown already pass a name with the Pass marker, so for them this
            // replacement changes nothing and All_Name_Out equals qClickItem.
            var All_Name_Out = System.Text.RegularExpressions.Regex.Replace(qClickItem, "____l_Image_l____", "____l_Pass_l____");
            // FindName returns null when no control has this name, and the cast keeps the null, so
            // reading PassTB.Text below would then throw.
            TextBox PassTB = (TextBox)PictureWrap.FindName(All_Name_Out);
            /// 画像更新処理
            String MetaP = MetaChange_Lt.setMeta(PassTB.Text);

            // CurrentDirectory is the process working directory, so MM\SamP is resolved against
            // wherever the process was started from.
            string exePath = System.Environment.CurrentDirectory;
            string TempF_Path = exePath + "\\MM\\SamP";
            // The preset name is wrapped in backslashes, so the sample file resolves to
            // <cwd>\MM\SamP\<preset>\<meta>.jpg.
            string PresetName = "\\" + LoadPresetList.Text + "\\";

            // 背景テスト
            if (LoGoText == "Index")
            {
                // Only "Index" and "ZyaMa" call LogoShow here; any other LoGoText value renders
                // the captions without this first LogoShow call.
                string LogoBtn_Check_T = "Index";
                LogoShow(ref LogoBtn_Check_T);
            }
            else if (LoGoText == "ZyaMa")
            {
                // 背景テスト
                string LogoBtn_Check_T = "ZyaMa";
                LogoShow(ref LogoBtn_Check_T);
            }

            // ALLIndexText is emptied before the captions are filled, so nothing from a previous
            // render stays in it.
            ALLIndexText.Text = "";
            System.Windows.Controls.Image NewImageControl = new System.Windows.Controls.Image();

            // A temporary image control is registered under a preset-based name in TempImageGrid
            // and must be removed and unregistered at the end; a second registration with the same
            // name while one is still registered throws.
            NewImageControl.Name = LoadPresetList.Text + "____l_TempImage_l____";

            // Loaded through a MemoryStream so the jpg is not held open, which lets it be deleted
            // and rewritten by the capture below. It is read before the temporary control is
            // registered, so a missing jpg leaves no control behind.
            var PictureP = TempF_Path + PresetName + MetaP + ".jpg";
            // The whole file is read into memory and then decoded from the MemoryStream, so the
            // jpg has no open handle once the stream is closed.
            var S_ID_P2 = new MemoryStream(File.ReadAllBytes(PictureP));
            var bt = new WriteableBitmap(BitmapFrame.Create(S_ID_P2));
            S_ID_P2.Close();

            // The control is added to the grid before its name is registered, and both steps are
            // undone together near the end of the method.
            TempImageGrid.Children.Add(NewImageControl);
            TempImageGrid.RegisterName(NewImageControl.Name, NewImageControl);

            // This lookup returns the same control that was just registered, so PictureControl and
            // NewImageControl are one object at this point.
            System.Windows.Controls.Image PictureControl = (System.Windows.Controls.Image)TempImageGrid.FindName(NewImageControl.Name);
            PictureControl.Source = bt;

            // フォルダのアイテム数取得
            string ItemCnt_TempText = null;
            // Directory.Exists is false both for a file and for a path that no longer exists, so
            // both of those take the file branch for the captions.
            bool isFolder = System.IO.Directory.Exists(PassTB.Text);
            if (isFolder)
            {
                // フォルダ内の全てのファイル数
                int fileCount = System.IO.Directory.GetFiles(PassTB.Text, "*", System.IO.SearchOption.AllDirectories).Length;
                // For a folder holding 12 files in all its subfolders, this gives "【 12 】", which
                // later becomes the start of the top caption.
                ItemCnt_TempText = "【 " + fileCount + " 】";
            }


            // The first whitespace-free word of the label goes on the top line, the rest on the
            // bottom line. For a folder the top line is prefixed with its total file count,
            // counting all subfolders.
            Regex reB0 = new Regex(@"^\S*", RegexOptions.IgnoreCase);

            // With a Pass-marker name this gives the memo box of the same tile, whose text becomes
            // the caption.
            var LB_Name_Out = System.Text.RegularExpressions.Regex.Replace(qClickItem, "____l_Pass_l____", "____l_Text_l____");
            TextBox LbelnameT = (TextBox)PictureWrap.FindName(LB_Name_Out);

            // Leading whitespace is stripped first so ^\S* takes the first real word. Example: "
            // cat dog bird" becomes "cat dog bird".
            string IhL0_V0 = System.Text.RegularExpressions.Regex.Replace(LbelnameT.Text, "^\\s*", "");
            // ^\S* always matches, possibly with an empty string, so MAtchIndexHeadR is never a
            // failed match; for "cat dog bird" it is "cat".
            Match MAtchIndexHeadR = reB0.Match(IhL0_V0);
            // The head word is cut from the front of the remainder, leaving " dog bird" for the
            // bottom caption.
            IhL0_V0 = System.Text.RegularExpressions.Regex.Replace(IhL0_V0, "^\\S*", "");

            // Concatenating the Match with "" gives its matched text, so AllText is "cat" for a
            // file.
            string AllText = MAtchIndexHeadR + "";
            if (isFolder)
            {
                // For a folder the count prefix and the head word are joined with nothing between
                // them, for example "【 12 】cat".
                AllText = ItemCnt_TempText + MAtchIndexHeadR;
            }

            // Removes the space left after the head word, so the bottom caption starts at "dog
            // bird".
            string IhL_t1 = System.Text.RegularExpressions.Regex.Replace(IhL0_V0, "^\\s*", "");

            // Top caption size steps down as AllText grows: length 2 or less gives 26, length 6
            // gives 18, anything over 15 gives 10. AllText includes the "【 n 】" file-count prefix
            // for folders, so a folder with 12 files and head word "ab" is "【 12 】ab", length 8,
            // size 14.
            if (!(AllText.Length > 2)) { TopText.FontSize = 26; }
            else if (!(AllText.Length > 4)) { TopText.FontSize = 22; }
            else if (!(AllText.Length > 5)) { TopText.FontSize = 20; }
            else if (!(AllText.Length > 6)) { TopText.FontSize = 18; }
            else if (!(AllText.Length > 7)) { TopText.FontSize = 16; }
            else if (!(AllText.Length > 8)) { TopText.FontSize = 14; }
            else if (!(AllText.Length > 10)) { TopText.FontSize = 13; }
            else if (!(AllText.Length > 12)) { TopText.FontSize = 12; }
            else if (!(AllText.Length > 15)) { TopText.FontSize = 11; }
            else if (AllText.Length > 15) { TopText.FontSize = 10; }

            // Drops one trailing non-space run, then any trailing whitespace, per pass, so the
            // caption shrinks word by word until it fits 15 characters; a single word longer than
            // 15 is cut to empty in one pass, because \S$ strips a character at a time but loops
            // until length is at most 15.
            while (IhL_t1.Length > 15)
            {
                // Each pass removes only the final non-space character. A 20-character single word
                // therefore ends as its first 15 characters. "abcdefghijklmn xy" (17) loses y,
                // then x together with the space, ending at 14 after two passes.
                IhL_t1 = System.Text.RegularExpressions.Regex.Replace(IhL_t1, "\\S$", "");
                // At most one trailing whitespace character goes per pass, so a run of trailing
                // spaces is removed over several passes before \S$ can match again.
                IhL_t1 = System.Text.RegularExpressions.Regex.Replace(IhL_t1, "\\s$", "");
            }

            // Bottom caption sizes follow the same idea after the trim above, so the last branch
            // (over 15) is never reached; the smallest size actually set here is 11.
            if (!(IhL_t1.Length > 2)) { BottomText.FontSize = 26; }
            else if (!(IhL_t1.Length > 3)) { BottomText.FontSize = 24; }
            else if (!(IhL_t1.Length > 4)) { BottomText.FontSize = 22; }
            else if (!(IhL_t1.Length > 5)) { BottomText.FontSize = 20; }
            else if (!(IhL_t1.Length > 6)) { BottomText.FontSize = 18; }
            else if (!(IhL_t1.Length > 7)) { BottomText.FontSize = 16; }
            else if (!(IhL_t1.Length > 8)) { BottomText.FontSize = 15; }
            else if (!(IhL_t1.Length > 9)) { BottomText.FontSize = 14; }
            else if (!(IhL_t1.Length > 10)) { BottomText.FontSize = 13; }
            else if (!(IhL_t1.Length > 12)) { BottomText.FontSize = 12; }
            else if (!(IhL_t1.Length > 15)) { BottomText.FontSize = 11; }
            else if (IhL_t1.Length > 15) { BottomText.FontSize = 10; }

            if (!isFolder)
            {
                // The top caption text is built the same way as AllText, so the font size chosen
                // above matches the text shown.
                TopText.Text = MAtchIndexHeadR + "";
            }
            else if (isFolder)
            {
                TopText.Text = ItemCnt_TempText + MAtchIndexHeadR;
            }

            // The bottom caption gets the trimmed remainder, which may be empty when the label had
            // only one word.
            BottomText.Text = IhL_t1;

            // The second LogoShow call comes after both captions and font sizes are set, just
            // before the capture, and uses the same LoGoText choice as the first.
            if (LoGoText == "Index")
            {
                string LogoBtn_Check_T = "Index";
                LogoShow(ref LogoBtn_Check_T);
            }
            else if (LoGoText == "ZyaMa")
            {
                // 背景テスト
                string LogoBtn_Check_T = "ZyaMa";
                LogoShow(ref LogoBtn_Check_T);
            }

            // The rendered caption is captured over the sample image path, so the old file is
            // deleted first and the new capture is then reloaded into the tile's image control.
            File.Delete(TempF_Path + PresetName + MetaP + ".jpg");
            // The capture is written to the path that was just deleted, and the lines below read
            // that same path back, so they depend on the capture producing the file there.
            CapturetoImage(TempF_Path + PresetName + MetaP + ".jpg");

            // Turns the Pass-marker name back into the tile's image control name, which is where
            // the new thumbnail is shown.
            var B_Name_Out = System.Text.RegularExpressions.Regex.Replace(qClickItem, "____l_Pass_l____", "____l_Image_l____");

            // The newly captured jpg is loaded in the same memory-first way, so the file stays
            // free for later rewrites.
            PictureP = TempF_Path + PresetName + MetaP + ".jpg";
            S_ID_P2 = new MemoryStream(File.ReadAllBytes(PictureP));
            var capturedBitmap = new WriteableBitmap(BitmapFrame.Create(S_ID_P2));
            S_ID_P2.Close();

            // PictureControl is reused here for the tile's own image, no longer the temporary
            // control.
            PictureControl = (System.Windows.Controls.Image)PictureWrap.FindName(B_Name_Out);
            PictureControl.Source = capturedBitmap;

            // The temporary name is rebuilt from LoadPresetList.Text, so it matches the registered
            // name only while the current preset has not changed since the registration.
            var TempImageName = LoadPresetList.Text + "____l_TempImage_l____";
            System.Windows.Controls.Image TempPictureControl = (System.Windows.Controls.Image)TempImageGrid.FindName(TempImageName);
            // Removal from the grid and removal of the name go together, so a later call can
            // register the same temporary name again.
            TempImageGrid.Children.Remove(TempPictureControl);
            this.UnregisterName(TempImageName);

            // "AllHide" is the closing LogoShow call, made once the capture is done and the
            // temporary control is gone.
            var BtnCheck = "AllHide";
            LogoShow(ref BtnCheck);
        }

        public void IndexNameImageWrite_Click(Object sender, EventArgs e)
        {
            // InText__p holds the image name of the last right-clicked tile, written by
            // Image_RightClick when it built this menu.
            var FolderOpenBtnName = InText__p.Text;

            if (MultiShowMode.IsChecked == true)
            {
                // Dropping the trailing digits and then the Image marker leaves only the preset
                // name, e.g. "P____l_Image_l____12" gives "P".
                var CutOut_Num = System.Text.RegularExpressions.Regex.Replace(FolderOpenBtnName, @"(\d*$)", "");
                var PresetNameOnly = System.Text.RegularExpressions.Regex.Replace(CutOut_Num, "____l_Image_l____", "");

                // Both preset selectors are set to the clicked tile's preset before
                // OptimizationLocalPreset_Light runs, so the render below uses that preset's
                // folder.
                LoadPresetList.Text = PresetNameOnly;
                Edit_ManyLPpreset_Select.Text = PresetNameOnly;

                OptimizationLocalPreset_Light();
            }

            // IndexNameImageWrite_Func expects a Pass-marker name, so the Image marker is swapped
            // before the call.
            FolderOpenBtnName = System.Text.RegularExpressions.Regex.Replace(FolderOpenBtnName, "____l_Image_l____", "____l_Pass_l____");

            // "Index" makes IndexNameImageWrite_Func call LogoShow with "Index" both before and
            // after the captions are set.
            string LogoBtn_Check_T = "Index";
            IndexNameImageWrite_Func(ref FolderOpenBtnName, ref LogoBtn_Check_T);
        }

        public void EditCopyFolder_Click(Object sender, EventArgs e)
        {
            String FolderFullParss = "";
            // TempStoreText_A holds the mode label only while createNewWindow_FileEdit_Func runs;
            // it is cleared as soon as that call returns.
            TempStoreText_A.Text = "コピー＆移動";

            // An empty string is passed as the folder argument for batch copy and move, unlike the
            // single-item create handler, which passes a name.
            createNewWindow_FileEdit_Func(ref FolderFullParss);
            TempStoreText_A.Text = "";

        }

        public void EditDelFile_Click(Object sender, EventArgs e)
        {

            Window1 win2 = new Window1();
            // The mode label set here differs from the copy handler's, and that difference is the
            // only change in what is passed to createNewWindow_FileEdit_Func.
            TempStoreText_A.Text = "登録除外＆削除";

            win2.YesBtn_Sub.Content = "登録除外";
            win2.NoBtn_Sub.Content = "削除";

            String FolderFullParss = "";
            createNewWindow_FileEdit_Func(ref FolderFullParss);
            TempStoreText_A.Text = "";
        }

        private void EditAddTagRename_Click(Object sender, EventArgs e)
        {

            Window1 win2 = new Window1();
            // Same flow as the copy and delete handlers, with the rename label in TempStoreText_A
            // and an empty folder argument.
            TempStoreText_A.Text = "リネーム";

            win2.YesBtn_Sub.Content = "リネーム";
            win2.NoBtn_Sub.Content = "リネーム";

            String FolderFullParss = "";
            createNewWindow_FileEdit_Func(ref FolderFullParss);
            TempStoreText_A.Text = "";
        }

        /// <summary>
        /// Opens a folder in Explorer, or for a file opens Explorer with it selected via
        /// "/Select,".
        /// </summary>
        private void FolderOpenThumb_Click(Object sender, EventArgs e)
        {
            // Image becomes ButtonA and then ButtonA becomes Pass, so the two replacements
            // together map the image name to the tile's path box.
            var FolderOpenBtnName = InText__p.Text;
            FolderOpenBtnName = System.Text.RegularExpressions.Regex.Replace(FolderOpenBtnName, "____l_Image_l____", "____l_ButtonA_l____");
            var All_Name_Out = System.Text.RegularExpressions.Regex.Replace(FolderOpenBtnName, "____l_ButtonA_l____", "____l_Pass_l____");

            TextBox PassTB = (TextBox)PictureWrap.FindName(All_Name_Out);

            // Only an existing directory counts as a folder here; a file path and a missing path
            // both take the "/Select," branch.
            bool cal = System.IO.Directory.Exists(PassTB.Text);

            try
            {
                if (cal)
                {
                    // The folder path is passed as Explorer's only argument, so Explorer opens
                    // that folder itself.
                    System.Diagnostics.Process.Start("EXPLORER.EXE", PassTB.Text);
                }
                else if (!cal)
                {
                    DirectoryInfo parent = Directory.GetParent(PassTB.Text);

                    // "/Select," followed by the path opens the file's containing folder with the
                    // file highlighted.
                    System.Diagnostics.Process.Start("EXPLORER.EXE", "/Select," + PassTB.Text);

                }
            }
            catch
            {
                // Any exception from the parent lookup or the process start is caught, and a
                // message is inserted at index 0 of PlayLogIndex_List so it appears first.
                PlayLogIndex_List.Items.Insert(0, "ファイルが存在しないか、更新日時の取得できないタイプのLPアイテムです");
            }
        }

        public void NewFolderItemCreate_Click(Object sender, EventArgs e)
        {
            Window1 win2 = new Window1();

            // The clicked name goes through the same Image, ButtonA, Pass swaps as the folder-open
            // handler to reach the path box.
            var NewFolderNameCreate = InText__p.Text;
            NewFolderNameCreate = System.Text.RegularExpressions.Regex.Replace(NewFolderNameCreate, "____l_Image_l____", "____l_ButtonA_l____");
            var All_Name_Out = System.Text.RegularExpressions.Regex.Replace(NewFolderNameCreate, "____l_ButtonA_l____", "____l_Pass_l____");


            TextBox PassTB = (TextBox)PictureWrap.FindName(All_Name_Out);
            // The create-folder label stays in TempStoreText_A only for the duration of
            // createNewWindow_FileEdit_Func.
            TempStoreText_A.Text = "空フォルダ作成";

            win2.YesBtn_Sub.Content = "空フォルダ作成";
            win2.NoBtn_Sub.Content = "空フォルダ作成";

            // Passes the last path segment without extension, e.g. "C:\a\b\photo.jpg" gives
            // "photo" and "C:\a\b" gives "b".
            String FolderFullParss = Path.GetFileNameWithoutExtension(PassTB.Text);
            createNewWindow_FileEdit_Func(ref FolderFullParss);
            TempStoreText_A.Text = "";
        }

        /// <summary>
        /// Opens the item with one of the first three programs listed in the tile's combo box:
        /// SoftA takes the first, SoftB the second, SoftC the third. A missing entry leaves
        /// ChangeKey empty.
        /// </summary>
        public void SoftUsed_Common_Func(ref string Bn, ref string softType)
        {
            // Bn        ソフトを使って開くボタンがおされたItemName
            // softType  up左 cen中 downright右 キーを出力する
            var CutOut_Num = System.Text.RegularExpressions.Regex.Replace(Bn, @"(\d*$)", "");
            // The preset prefix, without the tile number, names the preset's group panel, and the
            // title panel and combo box are then searched inside it.
            var Grid_Out = System.Text.RegularExpressions.Regex.Replace(CutOut_Num, "____l_Image_l____", "____l_GroupGrid_l____");
            System.Windows.Controls.WrapPanel GridLP = (System.Windows.Controls.WrapPanel)PictureWrap.FindName(Grid_Out);

            var StackP_Out = System.Text.RegularExpressions.Regex.Replace(CutOut_Num, "____l_Image_l____", "____l_TittleSubSub_l____");
            StackPanel TitleStP = (StackPanel)GridLP.FindName(StackP_Out);

            var Combo_Out = System.Text.RegularExpressions.Regex.Replace(CutOut_Num, "____l_Image_l____", "____l_LocalSoftSet_l____");
            System.Windows.Controls.ComboBox TitleStPCombo = (System.Windows.Controls.ComboBox)TitleStP.FindName(Combo_Out);

            // Cast<string> throws if any combo item is not a string; the array keeps the combo's
            // item order.
            string[] tempfind = TitleStPCombo.Items.Cast<string>().ToArray();

            // 左中右のカウンターを用意
            int cnT_g = 1;
            //up左 cen中 downright右
            string ChangeKey = "";

            string temp0 = "";
            string temp1 = "";
            string temp2 = "";
            string FileType = "";

            // Only the first three items are kept in temp0 to temp2; later items are counted but
            // ignored, and missing ones stay empty.
            foreach (var item in tempfind)
            {
                if (cnT_g == 1)
                {
                    temp0 = item;
                }
                else if (cnT_g == 2)
                {
                    temp1 = item;
                }
                else if (cnT_g == 3)
                {
                    temp2 = item;
                }

                cnT_g++;
            }

            // Any softType other than SoftA, SoftB or SoftC leaves ChangeKey empty, and starting a
            // process with an empty name throws into the catch below.
            if (softType == "SoftA")
            {
                ChangeKey = temp0;
            }
            else if (softType == "SoftB")
            {
                ChangeKey = temp1;
            }
            else if (softType == "SoftC")
            {
                ChangeKey = temp2;
            }

            FileType = "";
            string softFileName = Path.GetFileNameWithoutExtension(ChangeKey);
            // Only a program whose file name is Photoshop also accepts .psd; otherwise FileType is
            // a value no extension from Path.GetExtension will match.
            if (softFileName == "Photoshop")
            {
                FileType = ".psd";
            }
            else
            {
                FileType = "........";
            }

            try
            {
                // Bn is a ref parameter, so after this replacement the caller's variable also
                // holds the Pass-marker name.
                Bn = System.Text.RegularExpressions.Regex.Replace(Bn, "____l_Image_l____", "____l_Pass_l____");
                TextBox TextText = (TextBox)PictureWrap.FindName(Bn);
                string Textpath = TextText.Text;
                // Decides between opening a file from inside the folder and opening the path
                // itself with the chosen program.
                bool tp = System.IO.Directory.Exists(Textpath);

                string fileExtension = "";
                int cntFol = 0;

                // For a folder only its top-level entries, both files and subfolders, are listed,
                // sorted by the list's default string comparison.
                if (tp)
                {
                    //フォルダ内の全てのファイルを格納する配列
                    List<string> lstTempFolder = new List<string>();

                    //フォルダ直下のすべての項目を取得
                    System.Collections.Generic.IEnumerable<String> filesTemp = System.IO.Directory.EnumerateFileSystemEntries(Textpath, "*", System.IO.SearchOption.TopDirectoryOnly);

                    //すべての項目を順次追加
                    foreach (var item in filesTemp)
                    {
                        lstTempFolder.Add(item);
                    }

                    //名前順に並び変え
                    lstTempFolder.Sort();

                    //「lstTempFolder」から1アイテムを取り出してファイル形式を調べる
                    foreach (var item in lstTempFolder)
                    {
                        // cntFol turns 1 after the first accepted entry, so only the first
                        // matching entry in sorted order is opened and the rest of the loop does
                        // nothing.
                        if (cntFol == 0)
                        {
                            // Subfolders usually have an empty extension and so are skipped,
                            // unless their name contains a dot followed by one of the listed
                            // extensions.
                            fileExtension = Path.GetExtension(item).ToLower();

                            //画像以外形状除外
                            if (fileExtension == ".jpg" || fileExtension == ".jpeg" || fileExtension == ".png" || fileExtension == ".bmp" || fileExtension == ".txt" || fileExtension == FileType)
                            {
                                //1アイテム目の画像形状で開く/ひらかせる
                                System.Diagnostics.Process.Start(ChangeKey, "\"" + item + "\"");

                                cntFol++;
                            }

                        }

                    }

                    // If no entry had an accepted extension, the folder itself is handed to the
                    // shell to open with its default handler, not with ChangeKey.
                    if (cntFol == 0)
                    {
                        System.Diagnostics.Process.Start(Textpath);
                    }
                    //無理やりフォルダを開かせる方法だと、画像も同じレイヤーで開かせれない

                }
                else
                {
                    // The path is wrapped in double quotes so a path containing spaces reaches the
                    // program as one argument.
                    System.Diagnostics.Process.Start(ChangeKey, "\"" + TextText.Text + "\"");
                }
            }
            catch (Exception ex)
            {
                // Every exception in the try lands here, including a failed program start or an
                // empty ChangeKey, and all of them show the same file-missing message.
                System.Windows.MessageBox.Show("ファイルが存在しません、フォルダ階層やファイルの名前が変更された可能性があります");
            }

        }

        public void SoftA_Used_Click(Object sender, EventArgs e)
        {
            // The ?? "" guard keeps a null Text from reaching the regex calls in
            // SoftUsed_Common_Func.
            string FolderOpenBtnName = InText__p.Text ?? "";
            string softKey = "SoftA";
            SoftUsed_Common_Func(ref FolderOpenBtnName, ref softKey);

        }
        public void SoftB_Used_Click(Object sender, EventArgs e)
        {
            // Same as SoftA_Used_Click, picking the second program in the tile's list.
            string FolderOpenBtnName = InText__p.Text ?? "";
            string softKey = "SoftB";
            SoftUsed_Common_Func(ref FolderOpenBtnName, ref softKey);

        }
        public void SoftC_Used_Click(Object sender, EventArgs e)
        {
            // Same as SoftA_Used_Click, picking the third program in the tile's list.
            string FolderOpenBtnName = InText__p.Text ?? "";
            string softKey = "SoftC";
            SoftUsed_Common_Func(ref FolderOpenBtnName, ref softKey);
        }


        /// <summary>
        /// Rebuilds the thumbnail from the path stored in the tile. Locked tiles are refused. In
        /// multi-preset mode the clicked tile's preset is made current first, so names built from
        /// LoadPresetList refer to that preset.
        /// </summary>
        private void ReUpDatePass_Click(Object sender, EventArgs e)
        {
            // 再更新
            // 「1」いきなりクリップボードにきを置くと文字入力にも影響ある
            // 「2」設定でクリップボードからテキスト、パス、ファイルを入力の設定がある
            // 「3」まったく不用意な設定でLPアイテムのファイル情報を変更してしまうかもしれないから

            var tempFolderName = InText__p.Text;

            // Swaps in the Pass marker and keeps the number, giving the path box of the same tile.
            var All_Name_Out = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_Image_l____", "____l_Pass_l____");
            // Removing the trailing digits and then the Image marker leaves only the preset name,
            // used for the group panel lookup below.
            var CutOut_Num = System.Text.RegularExpressions.Regex.Replace(tempFolderName, @"(\d*$)", "");
            var PresetNameOnly = System.Text.RegularExpressions.Regex.Replace(CutOut_Num, "____l_Image_l____", "");
            // Switches the current preset before any lookups, so CreateThumb and the text write
            // below act on the clicked tile's preset.
            if (MultiShowMode.IsChecked == true)
            {
                LoadPresetList.Text = PresetNameOnly;
                Edit_ManyLPpreset_Select.Text = PresetNameOnly;

                OptimizationLocalPreset_Light();
            }
            // The group panel name is built from the clicked tile's own preset name, so this
            // lookup does not rely on LoadPresetList.Text.
            var Grid_Out = PresetNameOnly + "____l_GroupGrid_l____";
            System.Windows.Controls.WrapPanel GridLP = (System.Windows.Controls.WrapPanel)PictureWrap.FindName(Grid_Out);

            var Grid_Grid_Out = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_Image_l____", "____l_Grid_l____");
            System.Windows.Controls.WrapPanel GridInLP = (System.Windows.Controls.WrapPanel)GridLP.FindName(Grid_Grid_Out);

            var Check_Out = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_Image_l____", "____l_Check_l____");
            // The lock checkbox is looked up inside the tile's own grid, not across the whole
            // picture area.
            System.Windows.Controls.CheckBox LockBoxLP = (System.Windows.Controls.CheckBox)GridInLP.FindName(Check_Out);
            // Only an explicit true blocks the update; an indeterminate checkbox takes the else
            // branch and counts as unlocked.
            if (LockBoxLP.IsChecked == true)
            {
                System.Windows.MessageBox.Show("画像がロックされてるのでパスを変更できません");
            }
            else
            {
                TextBox TextText = (TextBox)GridInLP.FindName(All_Name_Out);
                string TextPath = TextText.Text;

                // Removes every quote once the path starts or ends with one, so paths copied in
                // quoted form resolve.
                if (TextPath.StartsWith("\"")) { TextPath = TextPath.Replace("\"", ""); }
                // Both checks are needed because a path may be quoted at only one end; either one
                // removes every quote in the string.
                if (TextPath.EndsWith("\"")) { TextPath = TextPath.Replace("\"", ""); }

                /// 画像更新処理
                String MetaPath1 = MetaChange_Lt.setMeta(TextPath);

                // CreateThumb is given the tile's ButtonA name, not its Image or Pass name.
                var IdxAll_Name_Out_Re = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_Image_l____", "____l_ButtonA_l____");

                // 表示した最新サムネイル画像をサンプル画像に置換えして保存するものに変更
                string FileTempU_PathA = TextPath;
                // "All" is used here for a full path and thumbnail update; ThumbCreatOnly_Click
                // passes "Only" for an image-only update.
                string ImageSize = "All";
                string MetaTextU = MetaPath1;
                var updateType = "OneUpdate";
                // The same meta value is passed as both the second and fifth argument because the
                // image source and the stored path are the same file here.
                CreateThumb(ref FileTempU_PathA, ref MetaPath1, ref IdxAll_Name_Out_Re, ref ImageSize, ref MetaTextU, ref updateType);

                var Word_Change_Mode = "UpDate";
                var checkName = Check_Out;
                var Text_Push = All_Name_Out;
                var GridOutter = Grid_Grid_Out;
                // "UpDate" mode writes the refreshed path text back for this tile using its
                // checkbox, Pass and grid names.
                NewCreate_LpContentTextWrite_func(ref checkName, ref Text_Push, ref GridOutter, ref Word_Change_Mode);

                // Marks the preset as changed after the thumbnail and text have been rebuilt.
                NOT_SAVE_PRESET();
            }
        }

        /// <summary>
        /// Makes the thumbnail from a path taken from the clipboard while keeping the tile's own
        /// path. Automatic text input is switched off during the update and restored after, then
        /// the caption is redrawn.
        /// </summary>
        private void ThumbCreatOnly_Click(Object sender, EventArgs e)
        {
            // クリップボードのみ更新
            // 「1」いきなりクリップボードにきを置くと文字入力にも影響ある

            var tempFolderName = InText__p.Text;

            // Makes the clicked preset current first, because the group panel name below is built
            // from LoadPresetList.Text.
            if (MultiShowMode.IsChecked == true)
            {
                var CutOut_Num = System.Text.RegularExpressions.Regex.Replace(tempFolderName, @"(\d*$)", "");
                var PresetNameOnly = System.Text.RegularExpressions.Regex.Replace(CutOut_Num, "____l_Image_l____", "");

                LoadPresetList.Text = PresetNameOnly;
                Edit_ManyLPpreset_Select.Text = PresetNameOnly;

                OptimizationLocalPreset_Light();
            }

            // tempFolderName now holds the ButtonA name, and this is the name later handed to
            // CreateThumb.
            tempFolderName = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_Image_l____", "____l_ButtonA_l____");
            var All_Name_Out = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_ButtonA_l____", "____l_Pass_l____");

            TextBox TextText = (TextBox)PictureWrap.FindName(All_Name_Out);

            // Outside multi-show mode this uses the preset already loaded, so the clicked tile has
            // to belong to it for the lookup to succeed.
            var Grid_Out = LoadPresetList.Text + "____l_GroupGrid_l____";
            System.Windows.Controls.WrapPanel GridLP = (System.Windows.Controls.WrapPanel)PictureWrap.FindName(Grid_Out);

            var Grid_Grid_Out = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_ButtonA_l____", "____l_Grid_l____");
            System.Windows.Controls.WrapPanel GridInLP = (System.Windows.Controls.WrapPanel)GridLP.FindName(Grid_Grid_Out);

            var Check_Out_Re = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_ButtonA_l____", "____l_Check_l____");
            System.Windows.Controls.CheckBox LockBoxLP = (System.Windows.Controls.CheckBox)GridInLP.FindName(Check_Out_Re);

            // Unlike ReUpDatePass_Click, an indeterminate lock state matches neither branch, so
            // nothing happens.
            if (LockBoxLP.IsChecked == true)
            {
                System.Windows.MessageBox.Show("画像がロックされてるので再更新できません");
            }
            else if (LockBoxLP.IsChecked == false)
            {
                // autoTextWasOn records whether automatic text input was on, so only a setting
                // that was on is switched back on afterwards.
                bool autoTextWasOn = false;
                if (AutoTextInput_check.IsChecked == true)
                {
                    AutoTextInput_check.IsChecked = false;
                    autoTextWasOn = true;
                }
                ///////////////////////////////////////////////////
                // クリップボードテキスト確認
                if (System.Windows.Clipboard.ContainsText())
                {
                    // Only writes the clipboard text to the console; the value actually used is
                    // read separately below.
                    Console.WriteLine(System.Windows.Clipboard.GetText());
                }
                string FileTempNameCW; 
                // GetText returns an empty string when the clipboard holds no text, so
                // FileTempNameCW is never null here.
                FileTempNameCW = System.Windows.Clipboard.GetText();
                FileTempNameCW = System.Windows.Clipboard.GetText();
                // The tile's current path is kept apart from the clipboard path, because only the
                // clipboard path feeds the image.
                string PassText = TextText.Text;

                // Quotes are stripped from the tile path in the same way as in ReUpDatePass_Click
                // before the meta name is made from it.
                if (PassText.StartsWith("\"")) { PassText = PassText.Replace("\"", ""); }
                if (PassText.EndsWith("\"")) { PassText = PassText.Replace("\"", ""); }

                /// 画像更新処理
                String MetaChange_1 = MetaChange_Lt.setMeta(PassText);


                // Quotes are stripped from the clipboard path in the same way, so a path copied in
                // quoted form resolves.
                if (FileTempNameCW.StartsWith("\"")) { FileTempNameCW = FileTempNameCW.Replace("\"", ""); }
                if (FileTempNameCW.EndsWith("\"")) { FileTempNameCW = FileTempNameCW.Replace("\"", ""); }

                /// 画像更新処理
                String MetaTextU = MetaChange_Lt.setMeta(FileTempNameCW);


                // 表示した最新サムネイル画像をサンプル画像に置換えして保存するものに変更
                string FileTempU_Path = FileTempNameCW;
                // "Only" with the clipboard path as image source and the tile's own meta as fifth
                // argument updates just the picture; the order of the two meta arguments is the
                // reverse of ReUpDatePass_Click.
                string ImageSize = "Only";
                string MetaPath = MetaChange_1;
                var updateType = "OneUpdate";

                // クリップボード上の画像Update保存
                CreateThumb(ref FileTempU_Path, ref MetaTextU, ref tempFolderName, ref ImageSize, ref MetaPath, ref updateType);
                ///////////////////////////////////////////////////


                TextText.Text = PassText;
                // The unquoted tile path is written back into the box, so any quotes it had are
                // removed from the tile.
                var gridName = Grid_Grid_Out;
                var Text_Push = PassText;
                // Grid colouring is refreshed from the tile's path text, not from the clipboard
                // path.
                SetGridColort_func(ref gridName, ref Text_Push);

                // The caption redraw runs only when automatic text input was on before, and it
                // runs after the setting is switched back on.
                if (autoTextWasOn)
                {
                    AutoTextInput_check.IsChecked = true;
                    // All_Name_Out already carries the Pass marker, so this replacement leaves it
                    // unchanged.
                    var AT_Out_Re = System.Text.RegularExpressions.Regex.Replace(All_Name_Out, "____l_Image_l____", "____l_Pass_l____");
                    var LoT = "Index";
                    IndexNameImageWrite_Func(ref AT_Out_Re, ref LoT);
                }

            }

        }

        /// <summary>
        /// Uses a clipboard image as the thumbnail: scaled so the longer side is under 300, cropped
        /// square, then saved to the item's meta path.
        /// </summary>
        private void ClipPicPaste_Click(Object sender, EventArgs e)
        {
            // クリップボードの画像でサムネイル切り替え
            // 「1」クリップボードにきを置くと文字入力にも影響ある

            var tempFolderName = InText__p.Text;

            // Makes the clicked tile's preset current, because later lookups use
            // LoadPresetList.Text.
            if (MultiShowMode.IsChecked == true)
            {
                var CutOut_Num = System.Text.RegularExpressions.Regex.Replace(tempFolderName, @"(\d*$)", "");
                var PresetNameOnly = System.Text.RegularExpressions.Regex.Replace(CutOut_Num, "____l_Image_l____", "");

                LoadPresetList.Text = PresetNameOnly;
                Edit_ManyLPpreset_Select.Text = PresetNameOnly;

                OptimizationLocalPreset_Light();
            }

            // The image control is looked up while tempFolderName still holds the Image name,
            // before it is switched to the Pass name.
            System.Windows.Controls.Image ThumbCon = (System.Windows.Controls.Image)PictureWrap.FindName(tempFolderName);
            tempFolderName = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_Image_l____", "____l_Pass_l____");
            TextBox TextText = (TextBox)PictureWrap.FindName(tempFolderName);

            var Grid_Out = LoadPresetList.Text + "____l_GroupGrid_l____";
            System.Windows.Controls.WrapPanel GridLP = (System.Windows.Controls.WrapPanel)PictureWrap.FindName(Grid_Out);

            var Grid_Grid_Out = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_Pass_l____", "____l_Grid_l____");
            System.Windows.Controls.WrapPanel GridInLP = (System.Windows.Controls.WrapPanel)GridLP.FindName(Grid_Grid_Out);

            var Check_Out_Re = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_Pass_l____", "____l_Check_l____");
            System.Windows.Controls.CheckBox LockBoxLP = (System.Windows.Controls.CheckBox)GridInLP.FindName(Check_Out_Re);

            // Only an explicit false continues; an indeterminate lock does nothing, as in
            // ThumbCreatOnly_Click.
            if (LockBoxLP.IsChecked == true)
            {
                System.Windows.MessageBox.Show("画像がロックされてるので再更新できません");
            }
            else if (LockBoxLP.IsChecked == false)
            {
                ///////////////////////////////////////////////////
                string exeFolderPath = System.Environment.CurrentDirectory;

                ///////////////////////////////////////////////////
                // クリップボードに画像が無い場合は、何もしない
                if (System.Windows.Clipboard.ContainsImage())
                {
                    // プレビューを一旦画像無しにする
                    ThumbCon.Source = null;

                    // クリップボードからイメージを取得
                    System.Windows.IDataObject cbokdat = System.Windows.Clipboard.GetDataObject();
                    //取得した画像をBitMapSourceで型変換
                    System.Windows.Media.Imaging.BitmapSource image = cbokdat.GetData(typeof(System.Windows.Media.Imaging.BitmapSource)) as System.Windows.Media.Imaging.BitmapSource;


                    //変換して作成する画像を作る
                    int ClipHin;
                    int ClipRo;

                    // Both sides are read in pixels; DPI does not affect the values used below.
                    ClipHin = image.PixelHeight;
                    ClipRo = image.PixelWidth;
                    //「長辺のサイズ」を格納
                    int LongSide = 0;
                    // Hozon2 starts as a copy of the long side and is then divided down until it
                    // is under 300.
                    int Hozon2 = LongSide;

                    // 縦が横のサイズ以上
                    if (!(ClipHin < ClipRo))
                    {
                        // A square or tall image uses its height as the long side, e.g. 600x800
                        // gives 800.
                        Hozon2 = ClipHin;
                        LongSide = ClipHin;
                    }
                    // 横が縦のサイズよりも大きい
                    else if (!(ClipHin > ClipRo))
                    {
                        // A wide image uses its width; the condition here is always true once the
                        // first test has failed.
                        Hozon2 = ClipRo;
                        LongSide = ClipRo;
                    }

                    // Reduces the longer side below 300 by fixed divisors chosen by band. Example:
                    // a 1920-wide image is in the 1001–2000 band, 1920/5 = 384, then the 300–600
                    // band halves it to 192, so the scale ratio is 192/1920 = 0.1. Integer
                    // division truncates each step.
                    while (!(300 > Hozon2))
                    {
                        // サイズがごちゃごちゃ、計算して倍率現す
                        if (Hozon2 >= 300 && Hozon2 <= 600)
                        {
                            // A long side from 300 to 600 is halved, e.g. 500 becomes 250, ending
                            // the loop with ratio 0.5.
                            Hozon2 = Hozon2 / 2;
                        }
                        else if (Hozon2 >= 600 && Hozon2 <= 1000)
                        {
                            // The 600–1000 band divides by 3, e.g. 800 becomes 266 and the loop
                            // ends.
                            Hozon2 = Hozon2 / 3;
                        }
                        else if (Hozon2 <= 2000 && Hozon2 >= 1001)
                        {
                            // The 1001–2000 band divides by 5; results of 300 or more go around
                            // again, as in the 1920 example.
                            Hozon2 = Hozon2 / 5;
                        }
                        else if (Hozon2 <= 3000 && Hozon2 >= 2001)
                        {
                            // The 2001–3000 band divides by 8, e.g. 2400 becomes 300 and then 150
                            // in the next pass.
                            Hozon2 = Hozon2 / 8;
                        }
                        else if (Hozon2 > 3000)
                        {
                            // Above 3000 the divisor is 20, e.g. 3500 becomes 175.
                            Hozon2 = Hozon2 / 20;
                        }
                    }

                    // Same factor on both axes so the aspect ratio is kept; the crop afterwards
                    // makes it square.
                    var ImgRetio = (double)Hozon2 / (double)LongSide;
                    var scaleX = ImgRetio;
                    var scaleY = ImgRetio;

                    // 上で作成した数値をMatixClassに格納。縮尺はここ下でいれる。
                    var TransMatrix = new System.Windows.Media.ScaleTransform(scaleX, scaleY);

                    /// ScaleTransformのインスタンスを作成して
                    var tb = new System.Windows.Media.Imaging.TransformedBitmap(image, TransMatrix);

                    // ビットマップエンコーダーにクリップボード画像を渡す
                    System.Windows.Media.Imaging.JpegBitmapEncoder enc = new System.Windows.Media.Imaging.JpegBitmapEncoder();
                    // The scaled image becomes the only frame of a JPEG encoder; it is written to
                    // the temp file below.
                    enc.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(tb));


                    /////////////////////////////////////////////////////////////////////////////////////////////
                    // 「TempF」フォルダがなければ作る。
                    String TempF = exeFolderPath + @"\MM\TempF";

                    // Creates MM\TempF under the working directory on first use, so the writes
                    // below have a folder to go into.
                    if (!Directory.Exists(TempF))
                    {
                        Directory.CreateDirectory(TempF);
                    }

                    String TempSavePath = "";
                    // The scaled image always goes to the same file name, so each paste overwrites
                    // the previous temp file in place.
                    TempSavePath = TempF + @"\tempPicture" + @".jpg";

                    // OpenWrite does not truncate; if a larger tempPicture.jpg is left from an
                    // earlier run its trailing bytes remain after the new data.
                    using (System.IO.FileStream stream = System.IO.File.OpenWrite(TempSavePath))
                    {
                        // 「TempF」フォルダにクリップ画像をjpeg拡張子で新規保存
                        enc.Save(stream);
                    }

                    /////////////////////////////////////////////////////////////////////////////////////////////
                    String TempTrimPath = "";

                    //ファイルを読み取りに開く
                    try
                    {
                        // The temp file is read back from disk for the crop, so the crop works on
                        // the scaled JPEG rather than on the clipboard bitmap.
                        TempTrimPath = exeFolderPath + @"\MM\TempF" + @"\tempPicture" + @".jpg";
                        //FileStreamクラスでファイルを開く
                        using (System.IO.FileStream frDec = File.OpenRead(TempTrimPath))
                        {
                            // 「TempF」フォルダ内のクリップ画像を表示するために開く
                            System.Windows.Media.Imaging.BitmapDecoder decoder = System.Windows.Media.Imaging.BitmapDecoder.Create(frDec,
                                System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                                System.Windows.Media.Imaging.BitmapCacheOption.Default);

                            // Only the first frame of the decoded file is used.
                            System.Windows.Media.Imaging.BitmapFrame bFr = decoder.Frames[0];


                            int ClipHin1;
                            int ClipRo1;
                            // For a square image neither branch below sets CropSize, so it stays 0
                            // and both offsets stay 0.
                            int CropSize = 0;

                            // These sizes are those of the scaled file, so a 1920x1080 source
                            // gives 192x108 here.
                            ClipHin1 = bFr.PixelHeight;
                            ClipRo1 = bFr.PixelWidth;

                            // 切り取り準備
                            if (ClipHin1 > ClipRo1)
                            {
                                CropSize = ClipRo1;
                            }
                            else if (ClipRo1 > ClipHin1)
                            {
                                CropSize = ClipHin1;
                            }

                            int CropX = 0;
                            int CropY = 0;
                            // A tall image is cropped starting one eighth of its width down; a
                            // wide image starts one quarter of its height in from the left. Either
                            // offset is cut down where the square would run past the edge.
                            // Example: 400x240 after scaling gives a 240x240 square starting at x
                            // = 60, 250x240 one starting at x = 10.
                            if (ClipHin1 > ClipRo1)
                            {
                                CropY = Math.Min(ClipRo1 / 8, ClipHin1 - ClipRo1);

                            }
                            else if (ClipRo1 > ClipHin1)
                            {
                                CropX = Math.Min(ClipHin1 / 4, ClipRo1 - ClipHin1);
                            }

                            // 切り取り
                            System.Windows.Media.Imaging.CroppedBitmap cropped = new System.Windows.Media.Imaging.CroppedBitmap(
                                bFr,
                                new System.Windows.Int32Rect(CropX, CropY, CropSize, CropSize));

                            // ビットマップエンコーダーに切り取った画像を渡す
                            System.Windows.Media.Imaging.JpegBitmapEncoder enc1 = new System.Windows.Media.Imaging.JpegBitmapEncoder();

                            // The square crop goes into a second encoder and is written to
                            // tempPictureTrim.jpg.
                            enc1.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(cropped));

                            //読み取り用のファイルパスを作る
                            TempTrimPath = exeFolderPath + @"\MM\TempF" + @"\tempPictureTrim" + @".jpg";
                            //FileStreamクラスでファイルを開く
                            using (System.IO.FileStream stream = System.IO.File.OpenWrite(TempTrimPath))

                                // 「TempF」フォルダに切り取ったクリップ画像をjpeg拡張子で新規保存
                                enc1.Save(stream);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The tile's file is left as it was.
                        System.Windows.MessageBox.Show("クリップボード画像を切り取れませんでした");
                        // Returning here skips the file moves, so only the temp files in MM\TempF
                        // may have changed.
                        return;
                    }

                    /////////////////////////////////////////////////////////////////////////////////////////////

                    //メモリ開放の為インスタンス変わりに「stream」を使用
                    var stream201 = new MemoryStream(File.ReadAllBytes(TempTrimPath));
                    // The cropped file is loaded through memory and the stream closed, so the file
                    // is not locked when it is moved below.
                    var bt = new WriteableBitmap(BitmapFrame.Create(stream201));
                    stream201.Close();
                    // The tile now shows the new square image, even before it is moved to its
                    // final place.
                    ThumbCon.Source = bt;



                    /////////////////////////////////////////////////////////////////////////////////////////////

                    /// 画像更新処理
                    String MetaP = MetaChange.setMeta(TextText.Text, LoadPresetList.Text);

                    // オリジナル消去
                    File.Delete(TempSavePath);
                    //すでに「.meta」ファイルがあったら置き換え
                    File.Delete(MetaP);

                    // The trimmed temp image is moved onto the path from MetaChange.setMeta, so
                    // that path must be deleted first; File.Move fails when the destination
                    // exists.
                    File.Move(TempTrimPath, MetaP);
                    //////////////////////////////////////////////////////////////////////////////////////
                    /// サムネイル保存プロセス

                }
                else
                {
                    // Without an image on the clipboard nothing is read or written and the tile
                    // keeps its current picture.
                    System.Windows.MessageBox.Show("クリップボードに画像がありません");
                }

            }
        }

        /// <summary>
        /// Saves the preset first so the name setting reads the current state from disk.
        /// </summary>
        private void IndexNameAttatch_Click(Object sender, EventArgs e)
        {
            // この処理、実は必要

            // 「.txt」「.ini」[SoftA][SoftB][SoftC]キーは問題ないんだけど
            // idxとかMMPがくるとオンメモリ情報版と違ってるため
            // ローカルセーブして反映させないと使えない・・

            NOT_SAVE_PRESET();

            // The right-clicked image name is read after the save, and the save does not change
            // it.
            var tempFolderName = InText__p.Text;

            // IndexNameAutoSetting_func is handed the tile's Pass-marker name, not its Image name.
            tempFolderName = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_Image_l____", "____l_Pass_l____");

            // The name is passed by ref, so the callee can change this local variable.
            IndexNameAutoSetting_func(ref tempFolderName);
        }


        /// <summary>
        /// A locked tile cannot be removed. Otherwise the path is overwritten with a marker string
        /// that the DeleteMode sort uses to drop the entry.
        /// </summary>
        private void menuItemDelete_Click(Object sender, EventArgs e)
        {
            // The right-clicked tile's image name, later switched to the ButtonA and Pass names.
            var tempFolderName = InText__p.Text;

            // Makes the clicked tile's preset current, so the group panel below is looked up in
            // that preset.
            if (MultiShowMode.IsChecked == true)
            {
                var CutOut_Num = System.Text.RegularExpressions.Regex.Replace(tempFolderName, @"(\d*$)", "");
                var PresetNameOnly = System.Text.RegularExpressions.Regex.Replace(CutOut_Num, "____l_Image_l____", "");

                LoadPresetList.Text = PresetNameOnly;
                Edit_ManyLPpreset_Select.Text = PresetNameOnly;

                OptimizationLocalPreset_Light();
            }

            tempFolderName = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_Image_l____", "____l_ButtonA_l____");
            var All_Name_Out = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_ButtonA_l____", "____l_Pass_l____");

            // The path box is what gets overwritten; the image and other controls are left to the
            // sort below.
            TextBox TextText = (TextBox)PictureWrap.FindName(All_Name_Out);

            var Grid_Out = LoadPresetList.Text + "____l_GroupGrid_l____";
            System.Windows.Controls.WrapPanel GridLP = (System.Windows.Controls.WrapPanel)PictureWrap.FindName(Grid_Out);

            var Grid_Grid_Out = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_ButtonA_l____", "____l_Grid_l____");
            System.Windows.Controls.WrapPanel GridInLP = (System.Windows.Controls.WrapPanel)GridLP.FindName(Grid_Grid_Out);

            var Check_Out_Re = System.Text.RegularExpressions.Regex.Replace(tempFolderName, "____l_ButtonA_l____", "____l_Check_l____");
            System.Windows.Controls.CheckBox LockBoxLP = (System.Windows.Controls.CheckBox)GridInLP.FindName(Check_Out_Re);


            // An indeterminate lock takes the else branch, so the entry is removed as if unlocked.
            if (LockBoxLP.IsChecked == true)
            {
                // チェックボックスがONだったら
                System.Windows.MessageBox.Show("画像がロックされてるので除外できません");
            }
            else
            {
                // This fixed text takes the place of the path, and the sort run right after is
                // what acts on it.
                TextText.Text = "DeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObject";

                // "DeleteMode" chooses the sort's removal behaviour; the false flag is passed by
                // ref along with it.
                var ModeM_IF = "DeleteMode";
                bool Bolnf_IF = false;
                // Runs the sort at once, so the marker text does not stay in the box as a shown
                // path.
                LocalItemsSort_func(ref ModeM_IF, ref Bolnf_IF);
            }

        }

    }
}
