/*
 * Handles the tag-list and folder-scan controls of the main window. Six tag lists, A to F, share
 * one set of helpers. Each click handler passes only its list box name, and the helper derives the
 * names of that list's wrap panel, input text box and save button from it, edits the items, and
 * sets the save button to red "未保存" text. The pairs A/B, C/D and E/F can merge or copy each
 * other's items. Two scan methods walk a root folder down a set number of levels and keep only
 * every Nth entry. One loads the new paths into the current preset through LoadPicMicro and
 * CreateThumb. The other lists the paths in AddFolderListBox, with each path placed ahead of its
 * parent folder.
 */
using System;
using Microsoft.VisualBasic;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Pix_Lunch
{
    public partial class MainWindow
    {

        #region New機能

        // ====================================================================================
        //新規ファイル　上部保存
        private void NewBtn_UpMove_func(ref string oList)
        {
            // Moves the selected item one place up in the named list. The list is looked up inside
            // the panel named list name plus "_Wrap" under System_Wrap, so both controls must
            // exist with those names. An item must be selected, because SelectedItems[0] is read
            // directly. IndexOf returns the first equal item, so when strings repeat, the first
            // copy is the one that moves.
            WrapPanel CheckF_Wrap = (WrapPanel)System_Wrap.FindName(oList + "_Wrap");
            ListBox ListMoving = (ListBox)CheckF_Wrap.FindName(oList);
            object SelectObj = ListMoving.SelectedItems[0];
            int NumG = ListMoving.Items.IndexOf(SelectObj);

            // Items at index 0 and 1 are refused. The item at index 2 may still move to 1, which
            // pushes the old index-1 item down to 2. So only the item at index 0 can never be
            // displaced by an up move.
            if (NumG <= 1)
            {
                MessageBox.Show("この要素はシステム上移動できません");
            }
            else
            {
                // A second copy is inserted one slot above, which shifts the original to NumG + 1,
                // and that original is then removed. Example with NumG = 3: the copy lands at 2,
                // the original moves to 4 and is removed, and the selection is set to 2.
                ListMoving.Items.Insert(NumG - 1, SelectObj);
                ListMoving.Items.RemoveAt(NumG + 1);
                // Keeping the moved item selected lets repeated clicks keep moving the same item.
                ListMoving.SelectedIndex = NumG - 1;

                // The save button belongs to the same wrap panel and is found by list name plus
                // "_Save". Red "未保存" text marks the list as changed.
                Button SaveBtn = (Button)CheckF_Wrap.FindName(oList + "_Save");
                SaveBtn.Content = "未保存";
                SaveBtn.Foreground = Brushes.Red;
            }
        }

        /// <summary>
        /// Each handler only names its list box. Every other control name is derived from that
        /// string, so the controls must follow the same naming pattern. The helper never changes
        /// the ref argument.
        /// </summary>
        private void Tag_A_Up_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_A_ListBox";
            NewBtn_UpMove_func(ref oList);
        }
        private void Tag_B_Up_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_B_ListBox";
            NewBtn_UpMove_func(ref oList);
        }
        private void Tag_C_Up_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_C_ListBox";
            NewBtn_UpMove_func(ref oList);
        }
        private void Tag_D_Up_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_D_ListBox";
            NewBtn_UpMove_func(ref oList);
        }
        private void Tag_E_Up_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_E_ListBox";
            NewBtn_UpMove_func(ref oList);
        }
        private void Tag_F_Up_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_F_ListBox";
            NewBtn_UpMove_func(ref oList);
        }

        //新規ファイル　下部保存
        private void NewBtn_DownMove_func(ref string oList)
        {
            // Moves the selected item one place down. It uses the same control lookup and
            // selection rules as the up move.
            WrapPanel CheckF_Wrap = (WrapPanel)System_Wrap.FindName(oList + "_Wrap");
            ListBox ListMoving = (ListBox)CheckF_Wrap.FindName(oList);
            object SelectObj = ListMoving.SelectedItems[0];
            int NumG = ListMoving.Items.IndexOf(SelectObj);

            // Index 0 is pinned and the last item has no place to go. Every index in between may
            // move down.
            if (NumG <= 0 || NumG >= ListMoving.Items.Count - 1)
            {
                MessageBox.Show("この要素はシステム上移動できません");
            }
            else
            {
                // The original still sits at NumG, so the copy must go two slots further, past the
                // next item. Trace for [a, b, c, d] with NumG = 1: the insert at 3 gives [a, b, c,
                // b, d], RemoveAt(1) gives [a, c, b, d], and b is selected at 2. For the
                // second-to-last item, NumG + 2 equals Count, so the insert appends.
                ListMoving.Items.Insert(NumG + 2, SelectObj);
                ListMoving.Items.RemoveAt(NumG);
                ListMoving.SelectedIndex = NumG + 1;

                Button SaveBtn = (Button)CheckF_Wrap.FindName(oList + "_Save");
                SaveBtn.Content = "未保存";
                SaveBtn.Foreground = Brushes.Red;
            }
        }
        /// <summary>
        /// The down handlers mirror the up handlers, one per list.
        /// </summary>
        private void Tag_A_Down_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_A_ListBox";
            NewBtn_DownMove_func(ref oList);
        }
        private void Tag_B_Down_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_B_ListBox";
            NewBtn_DownMove_func(ref oList);
        }
        private void Tag_C_Down_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_C_ListBox";
            NewBtn_DownMove_func(ref oList);
        }
        private void Tag_D_Down_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_D_ListBox";
            NewBtn_DownMove_func(ref oList);
        }
        private void Tag_E_Down_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_E_ListBox";
            NewBtn_DownMove_func(ref oList);
        }
        private void Tag_F_Down_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_F_ListBox";
            NewBtn_DownMove_func(ref oList);
        }
        //節3枝 新規作成
        private void NewBtn_Create_func(ref string oList)
        {
            // Inserts the text from the list's own input box as a new item directly below the
            // current selection.
            WrapPanel CheckF_Wrap = (WrapPanel)System_Wrap.FindName(oList + "_Wrap");
            ListBox ListMoving = (ListBox)CheckF_Wrap.FindName(oList);
            // The input box name comes from the list name, for example "Tag_C_ListBox" becomes
            // "Tag_C_textBox". The input box is looked up in the same wrap panel as the list.
            string TextBoxName = Regex.Replace(oList, "ListBox", "textBox");

            #region 専用の条件用部分集合を発生させる

            TextBox NewTextBox = (TextBox)CheckF_Wrap.FindName(TextBoxName);
            string NewItemAdd = NewTextBox.Text;

            #endregion 専用の条件用部分集合を発生させる

            //重複チェック
            bool checkF_Bool = ListMoving.Items.Contains(NewItemAdd);

            // Only a truly empty string is rejected. Text made only of spaces is not empty and
            // gets added.
            if (NewItemAdd == "")
            {
                MessageBox.Show("入力項目が空欄なので追加できません");
                return;
            }
            // The duplicate test is an exact, case-sensitive comparison against the existing
            // items. "abc" and "ABC" count as different items.
            if (checkF_Bool)
            {
                MessageBox.Show("そのファイルはすでに存在します");
                return;
            }
            if (checkF_Bool == false || NewItemAdd != "")
            {
                #region 新規ファイル保存

                Button SaveBtn = (Button)CheckF_Wrap.FindName(oList + "_Save");
                SaveBtn.Content = "未保存";
                SaveBtn.Foreground = Brushes.Red;

                // A selection is required here too. The new item goes at NumG + 1, and
                // SelectedIndex = NumG keeps the selection on the item that was selected before.
                object SelectObj = ListMoving.SelectedItems[0];
                int NumG = ListMoving.Items.IndexOf(SelectObj);
                ListMoving.Items.Insert(NumG + 1, NewItemAdd);
                ListMoving.SelectedIndex = NumG;

                #endregion 新規ファイル保存
            }
        }
        /// <summary>
        /// There is one create handler per list, and each one reads its own input box through the
        /// derived name.
        /// </summary>
        private void Tag_A_NewCreate_Btn_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_A_ListBox";
            NewBtn_Create_func(ref oList);
        }
        private void Tag_B_NewCreate_Btn_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_B_ListBox";
            NewBtn_Create_func(ref oList);
        }
        private void Tag_C_NewCreate_Btn_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_C_ListBox";
            NewBtn_Create_func(ref oList);
        }
        private void Tag_D_NewCreate_Btn_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_D_ListBox";
            NewBtn_Create_func(ref oList);
        }
        private void Tag_E_NewCreate_Btn_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_E_ListBox";
            NewBtn_Create_func(ref oList);
        }
        private void Tag_F_NewCreate_Btn_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_F_ListBox";
            NewBtn_Create_func(ref oList);
        }

        // ====================================================================================
        //ボタンのルーチン
        private void Tag_A_ListBox_Save_Click(object sender, RoutedEventArgs e)
        {
            // Each save handler pairs a list with a fixed relative name under SysF, one per
            // letter. Both values are passed unchanged to TagList_Write_Func.
            string oList = "Tag_A_ListBox";
            string fname = "SysF\\TagGroup_A";
            TagList_Write_Func(ref oList, ref fname);
        }
        private void Tag_B_ListBox_Save_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_B_ListBox";
            string fname = "SysF\\TagGroup_B";
            TagList_Write_Func(ref oList, ref fname);
        }
        private void Tag_C_ListBox_Save_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_C_ListBox";
            string fname = "SysF\\TagGroup_C";
            TagList_Write_Func(ref oList, ref fname);
        }
        private void Tag_D_ListBox_Save_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_D_ListBox";
            string fname = "SysF\\TagGroup_D";
            TagList_Write_Func(ref oList, ref fname);
        }
        private void Tag_E_ListBox_Save_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_E_ListBox";
            string fname = "SysF\\TagGroup_E";
            TagList_Write_Func(ref oList, ref fname);
        }
        private void Tag_F_ListBox_Save_Click(object sender, RoutedEventArgs e)
        {
            string oList = "Tag_F_ListBox";
            string fname = "SysF\\TagGroup_F";
            TagList_Write_Func(ref oList, ref fname);
        }
        
        // ====================================================================================
        //共通Tag保管
        public void InsertCommonTag(ref string TargetList, ref string CopyList)
        {
            // Appends every source item that the target lacks. The target keeps its order, and new
            // items go to the end in source order. Unlike the move and create helpers, these lists
            // are found through the window's FindName, not through System_Wrap.
            bool tF = false;
            ListBox Tag_Target_ListBox = (ListBox)FindName(TargetList);
            ListBox Tag_Copy_ListBox = (ListBox)FindName(CopyList);

            // The source is taken as an array of strings, so every item must be a string or Cast
            // throws.
            string[] tagArray2 = Tag_Copy_ListBox.Items.Cast<string>().ToArray();

            //Tag_Copy_ListBoxの中身をひとつずつTag_Target_ListBoxの中身を調べてtruefalseで返す
            foreach (string item in tagArray2)
            {
                // The target is read again for each source item, so an item added earlier in the
                // loop already counts as present. Example: source [y, z, z] merged into target [x,
                // y] gives [x, y, z].
                string[] tagArray1 = Tag_Target_ListBox.Items.Cast<string>().ToArray();

                foreach (string tagA in tagArray1)
                {
                    if (tagA == item)
                    {
                        tF = true;
                    }
                }

                // Clearing tF after a hit makes the next source item start from "not found".
                if (tF)
                {
                    tF = false;
                }

                else if (tF == false)
                {
                    Tag_Target_ListBox.Items.Add(item); //アイテムを追加
                }
            }

            //Tag_B_ListBox内でカタ
            Button SaveButton = (Button)FindName(TargetList + "_Save");
            // The target's save marker is set even when nothing was added.
            SaveButton.Content = "未保存";
            SaveButton.Foreground = Brushes.Red;
        }
        //共通タグの追加
        private void Insert_B_tagItems_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's name picks the pair. The letter in the name is the source list,
            // and the target is the other list of the same pair: A with B, C with D, E with F.
            Button button = (Button)sender;
            string name = button.Name;
            string TargetList = null;
            string CopyList = null;

            switch (name)
            {
                case "Insert_B_tagItems":
                    TargetList = "Tag_A_ListBox";
                    CopyList = "Tag_B_ListBox";
                    break;

                case "Insert_A_tagItems":
                    TargetList = "Tag_B_ListBox";
                    CopyList = "Tag_A_ListBox";
                    break;

                case "Insert_D_tagItems":
                    TargetList = "Tag_C_ListBox";
                    CopyList = "Tag_D_ListBox";
                    break;

                case "Insert_C_tagItems":
                    TargetList = "Tag_D_ListBox";
                    CopyList = "Tag_C_ListBox";
                    break;

                case "Insert_F_tagItems":
                    TargetList = "Tag_E_ListBox";
                    CopyList = "Tag_F_ListBox";
                    break;

                case "Insert_E_tagItems":
                    TargetList = "Tag_F_ListBox";
                    CopyList = "Tag_E_ListBox";
                    break;
            }

            InsertCommonTag(ref TargetList, ref CopyList);
        }

        //共通Tag削除追加、もしくは削除関数
        public void Tag_SameCopy(ref string TargetList, ref string CopyList)
        {
            // Replaces the target list with a copy of the source list after a Yes/No prompt that
            // names the source.
            ListBox Target_ListBox = (ListBox)FindName(TargetList);
            ListBox Copy_ListBox = (ListBox)FindName(CopyList);

            string AlertText = null;

            // The label is used only in the prompt text. It is set only for the six known list
            // names.
            if (CopyList == "Tag_A_ListBox")
            {
                AlertText = "タグA";
            }
            else if (CopyList == "Tag_B_ListBox")
            {
                AlertText = "タグB";
            }
            else if (CopyList == "Tag_C_ListBox")
            {
                AlertText = "タグC";
            }
            else if (CopyList == "Tag_D_ListBox")
            {
                AlertText = "タグD";
            }
            else if (CopyList == "Tag_E_ListBox")
            {
                AlertText = "タグE";
            }
            else if (CopyList == "Tag_F_ListBox")
            {
                AlertText = "タグF";
            }

            MessageBoxResult result2 = MessageBox.Show(AlertText + "と同じ構成にしますか？", "確認画面", MessageBoxButton.YesNo);

            if (result2 == MessageBoxResult.Yes)
            {
                // The target is cleared first and then refilled in source order, duplicates
                // included, so afterwards both lists hold the same items.
                Target_ListBox.Items.Clear();

                // All source items must be strings, the same requirement as in the merge.
                string[] AReferenceFList = Copy_ListBox.Items.Cast<string>().ToArray();

                foreach (string item in AReferenceFList)
                {
                    Target_ListBox.Items.Add(item);
                }

                //Tag_B_ListBox内でカタ
                Button SaveButton = (Button)FindName(TargetList + "_Save");
                SaveButton.Content = "未保存";
                SaveButton.Foreground = Brushes.Red;
            }
            else if (result2 == MessageBoxResult.No)
            {
                // Choosing No leaves both the target's items and its save marker unchanged.
                MessageBox.Show("キャンセルします");
            }
        }
        private void Same_A_tag_Btn_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same button-name-to-pair mapping as the common-tag handler, here for the
            // Same_*_tag_Btn buttons.
            Button button = (Button)sender;
            string name = button.Name;
            string TargetList = null;
            string CopyList = null;

            switch (name)
            {
                case "Same_B_tag_Btn":
                    TargetList = "Tag_A_ListBox";
                    CopyList = "Tag_B_ListBox";
                    break;

                case "Same_A_tag_Btn":
                    TargetList = "Tag_B_ListBox";
                    CopyList = "Tag_A_ListBox";
                    break;

                case "Same_D_tag_Btn":
                    TargetList = "Tag_C_ListBox";
                    CopyList = "Tag_D_ListBox";
                    break;

                case "Same_C_tag_Btn":
                    TargetList = "Tag_D_ListBox";
                    CopyList = "Tag_C_ListBox";
                    break;

                case "Same_F_tag_Btn":
                    TargetList = "Tag_E_ListBox";
                    CopyList = "Tag_F_ListBox";
                    break;

                case "Same_E_tag_Btn":
                    TargetList = "Tag_F_ListBox";
                    CopyList = "Tag_E_ListBox";
                    break;
            }
            Tag_SameCopy(ref TargetList, ref CopyList);
        }
        //========================================================================================
        //========================================================================================
        //========================================================================================
        //========================================================================================
        //========================================================================================
        //========================================================================================
        //========================================================================================
        //========================================================================================
        //========================================================================================

        private void InFolder_UpDateAndAdd_func(ref string Numbering , ref string BAISUU , ref string textpass , ref string SearchType )
        {
            //検索用正規表現
            //正規表現検索宣言とファイルネーム取得Regex
            Regex regex = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);

            //Before Now読み込みデータ番号記憶
            int LNumbering = int.Parse(Numbering);

            //検索フォルダまで配下フォルダを開く回数
            int Ser_setNumber = int.Parse(SearchFolderSetteing_comboGL.Text);

            //検索BAISUU後保存用
            int S_BAISUU = 0;

            //検索BAISUU変換処理
            string BAISUU3 = BAISUU;

            // Scans the folder in textpass and adds each entry that passes the search and
            // exclusion filters as a new item of the preset named in LoadPresetList. Numbering and
            // the depth combo text are both parsed with int.Parse above, so non-numeric text
            // throws before any scanning starts. Each "Nの倍数" label maps to a step of N − 1. ALL or
            // any other text maps to 0, which takes every entry.
            if (BAISUU3 == "ALL")
            {
                S_BAISUU = 0;
            }
            else if (BAISUU3 == "2の倍数")
            {
                S_BAISUU = 1;
            }
            else if (BAISUU3 == "3の倍数")
            {
                S_BAISUU = 2;
            }
            else if (BAISUU3 == "4の倍数")
            {
                S_BAISUU = 3;
            }
            else if (BAISUU3 == "5の倍数")
            {
                S_BAISUU = 4;
            }
            else if (BAISUU3 == "6の倍数")
            {
                S_BAISUU = 5;
            }
            else if (BAISUU3 == "7の倍数")
            {
                S_BAISUU = 6;
            }
            else if (BAISUU3 == "8の倍数")
            {
                S_BAISUU = 7;
            }
            else if (BAISUU3 == "9の倍数")
            {
                S_BAISUU = 8;
            }
            else if (BAISUU3 == "10の倍数")
            {
                S_BAISUU = 9;
            }
            else if (BAISUU3 == "15の倍数")
            {
                S_BAISUU = 14;
            }
            else if (BAISUU3 == "20の倍数")
            {
                S_BAISUU = 19;
            }
            else if (BAISUU3 == "25の倍数")
            {
                S_BAISUU = 24;
            }
            else if (BAISUU3 == "30の倍数")
            {
                S_BAISUU = 29;
            }
            else
            {
                S_BAISUU = 0;
            }

            //IF文BAISUU比較用
            int SbaisuuS = S_BAISUU;
            //最初フォルダ開けるのに必要
            int FirstCheck = 1;

            //AddFolderListBoxの掃除
            AddFolderListBox.Items.Clear();

            //検索フォルダ呼び出し
            //DirectoryやFilesの間にTopDirectoryOnlyIncludeやTopDirectryAllを挟むことで参照する階層を指定できます
            string FolderPass = textpass;

            //検索機能ダミー
            List<string> FolderPass2 = new List<string>();

            // 直下のフォルダを返す
            IEnumerable<string> currentDirectory = Directory.EnumerateFileSystemEntries(FolderPass, "*", SearchOption.TopDirectoryOnly);

            #region 検索時最上位フォルダまで掘っていく

            foreach (string value in currentDirectory)
            {
                // Only top-level entries are thinned. The first entry is always taken, and the
                // counter is then reset to the step. Each later entry lowers the counter by one
                // and is skipped, until an entry arrives with the counter at 0 and is taken. With
                // "3の倍数" (step 2), positions 0, 3, 6 and so on are taken. Positions follow the
                // order the file system enumerates entries, not sorted order.
                if (SbaisuuS == 0 || FirstCheck == 1)
                {
                    // A taken file is kept as it is. A taken folder is kept as it is when the
                    // depth is 1 or less. Otherwise the folder is opened, and the same rule
                    // repeats one level further down.
                    bool fa = System.IO.Directory.Exists(value);
                    if (fa)
                    {
                        if (Ser_setNumber >= 2)
                        {
                            //検索設定BAISUU分ディレクトリ掘る
                            // 直下のフォルダを返す
                            IEnumerable<string> currentDirectory2 = Directory.EnumerateFileSystemEntries(value, "*", SearchOption.TopDirectoryOnly);

                            // Entries below the top level are never thinned. Every child of an
                            // opened folder is either kept or opened.
                            foreach (string value2 in currentDirectory2)
                            {
                                bool fa2 = System.IO.Directory.Exists(value2);
                                if (fa2)
                                {
                                    if (Ser_setNumber >= 3)
                                    {
                                        //検索設定BAISUU分ディレクトリ掘る
                                        // 直下のフォルダを返す
                                        IEnumerable<string> currentDirectory3 = Directory.EnumerateFileSystemEntries(value2, "*", SearchOption.TopDirectoryOnly);

                                        foreach (string value3 in currentDirectory3)
                                        {
                                            bool fa3 = System.IO.Directory.Exists(value3);
                                            if (fa3)
                                            {
                                                if (Ser_setNumber >= 4)
                                                {
                                                    //検索設定BAISUU分ディレクトリ掘る
                                                    // 直下のフォルダを返す
                                                    IEnumerable<string> currentDirectory4 = Directory.EnumerateFileSystemEntries(value3, "*", SearchOption.TopDirectoryOnly);

                                                    foreach (string value4 in currentDirectory4)
                                                    {
                                                        bool fa4 = System.IO.Directory.Exists(value4);
                                                        if (fa4)
                                                        {
                                                            if (Ser_setNumber >= 5)
                                                            {
                                                                //検索設定BAISUU分ディレクトリ掘る
                                                                // 直下のフォルダを返す
                                                                IEnumerable<string> currentDirectory5 = Directory.EnumerateFileSystemEntries(value4, "*", SearchOption.TopDirectoryOnly);

                                                                foreach (string value5 in currentDirectory5)
                                                                {
                                                                    bool fa5 = System.IO.Directory.Exists(value5);
                                                                    // At the fifth level nothing is opened further, so
                                                                    // files and folders alike are kept. Depth settings
                                                                    // above 5 act like 5.
                                                                    if (fa5)
                                                                    {
                                                                        FolderPass2.Add(value5);
                                                                    }
                                                                    else if (!fa5)
                                                                    {
                                                                        FolderPass2.Add(value5);
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                //最上位フォルダまで掘って表示する
                                                                FolderPass2.Add(value4);
                                                            }
                                                        }
                                                        else if (!fa4)
                                                        {
                                                            FolderPass2.Add(value4);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    //最上位フォルダまで掘って表示する
                                                    FolderPass2.Add(value3);
                                                }
                                            }
                                            else if (!fa3)
                                            {
                                                FolderPass2.Add(value3);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //最上位フォルダまで掘って表示する
                                        FolderPass2.Add(value2);
                                    }
                                }
                                else if (!fa2)
                                {
                                    FolderPass2.Add(value2);
                                }
                            }
                        }
                        else
                        {
                            //最上位フォルダまで掘って表示する
                            FolderPass2.Add(value);
                        }
                    }
                    else if (!fa)
                    {
                        FolderPass2.Add(value);
                    }
                    SbaisuuS = S_BAISUU;
                    FirstCheck = 0;
                }
                else if (SbaisuuS >= 0)
                {
                    SbaisuuS--;
                }
            }

            #endregion 検索時最上位フォルダまで掘っていく

            // Sorting happens only after the thinning, so the step always counts over enumeration
            // order. The result then fills AddFolderListBox, which was already cleared before the
            // scan.
            FolderPass2.Sort();

            AddFolderListBox.Items.Clear();

            foreach (string fa2 in FolderPass2)
            {
                AddFolderListBox.Items.Add(fa2);
            }

            //読み込むとき今の最終ファイルを検出
            string myWrap_Nm = LoadPresetList.Text + "____l_GroupGrid_l____";
            // The preset's controls are found by the preset name plus fixed suffixes. They are the
            // group wrap, its title stack panel, the path list under PictureWrap, and the text box
            // that holds the current last item number.
            WrapPanel myWrap = (WrapPanel)PictureWrap.FindName(myWrap_Nm);

            //Wrap内に配置しているTitleStackPanel検索
            string StackP_Nm = LoadPresetList.Text + "____l_TittleStack_l____";
            StackPanel StackP = (StackPanel)myWrap.FindName(StackP_Nm);
            string ListPass_Nm = LoadPresetList.Text + "____l_ListPass_l____";
            ListBox ListPass = (ListBox)PictureWrap.FindName(ListPass_Nm);
            string StackT_Nm = LoadPresetList.Text + "____l_TPtext_l____";
            TextBox StackT_Ele = (TextBox)StackP.FindName(StackT_Nm);
            // PassNumberIDLast is the number in that text box. It feeds the 5000 check and is
            // raised by one for each path actually added.
            int PassNumberIDLast = int.Parse(StackT_Ele.Text);

            //拡張子除外あるいはファイル除外のワンパス用共通処理呼び出し
            string CheckExtTextBoxNM = LoadPresetList.Text + "____l_DisSearchExt_l____";
            ComboBox SearchExt = (ComboBox)myWrap.FindName(CheckExtTextBoxNM);
            // IsChecked decides how the exclusion entries are read. False compares extensions,
            // true treats the entries as file-name patterns, and null applies neither.
            bool? ExtTF = ExtensionOnlyOrFile_Check.IsChecked;

            // The filters loop over this snapshot, so paths can be removed from AddFolderListBox
            // inside the loop.
            string[] Remove_Pass = AddFolderListBox.Items.Cast<string>().ToArray();

            #region ファイル拡張子かファイル名で除外する

            // 検索語と除外名は正規表現として使う、使えない語なら読込を止めて知らせる
            try
            {
                foreach (string Fpa in Remove_Pass)
                {
                    //ファイル名での除外
                    if (SearchType == "Search")
                    {
                        // 検索した合致はすべて表示
                        List<string> SearchValue = new List<string>();
                        string SearchValue2 = InFolderItem_Search.Text;
                        while (SearchValue2 != "")
                        {
                            SearchValue2 = Regex.Replace(SearchValue2, @"(^\s*)", "");
                            //意味わかんないので半日死す。なぜかmatchでだめでregexにしたらうまくいくという
                            Match m = regex.Match(SearchValue2);

                            // Concatenating the Match with a string gives its matched text.
                            SearchValue.Add("" + m);
                            SearchValue2 = Regex.Replace(SearchValue2, @"(^\S*)", "");
                        }
                        int MatchCount = 0;
                        // The tokens are OR-ed, so a path stays when any single token hits. A
                        // token hits if it matches the file name as a regex. The special token
                        // .SPACE hits names that contain a half-width or full-width space, and
                        // .FOLDER hits paths that are directories. If no token hits, MatchCount
                        // stays 0 and the path is removed.
                        foreach (string value in SearchValue)
                        {
                            // For a folder path, GetFileName returns the folder's own name.
                            string FileGetW = Path.GetFileName(Fpa);
                            //除外ファイル名
                            if (Regex.IsMatch(FileGetW, value))
                            {
                                MatchCount = MatchCount + 1;
                            }
                            else if
                            (Regex.IsMatch(FileGetW, " ") && value == ".SPACE")
                            {
                                MatchCount = MatchCount + 1;
                            }
                            else if
                            (Regex.IsMatch(FileGetW, "　") && value == ".SPACE")
                            {
                                MatchCount = MatchCount + 1;
                            }
                            else if (value == ".FOLDER")
                            {
                                bool fa = System.IO.Directory.Exists(Fpa);
                                if (fa)
                                {
                                    MatchCount = MatchCount + 1;
                                }
                            }
                        }
                        if (MatchCount == 0)
                        {
                            AddFolderListBox.Items.Remove(Fpa);
                        }
                    }

                    // Exclusions apply in both modes, after the search filter has run for the same
                    // path.
                    string[] Remove_Ext = SearchExt.Items.Cast<string>().ToArray();
                    foreach (string Ext in Remove_Ext)
                    {
                        //拡張子除外分岐
                        if (ExtTF == false)
                        {
                            string AX = Path.GetExtension(Fpa);
                            // Extension mode compares "." plus the entry against Path.GetExtension
                            // exactly, case included. Example: the entry "txt" removes "a.txt",
                            // but not "a.TXT" and not "a.txt.bak", whose extension is ".bak".
                            if ("." + Ext == AX)
                            {
                                AddFolderListBox.Items.Remove(Fpa);
                            }
                            //ファイル名除外分岐
                        }
                        else if (ExtTF == true)
                        {
                            string AX = Path.GetFileName(Fpa);
                            // File-name mode matches the entry as a regex anywhere in the name.
                            // Example: "tmp" also removes "tmpfile.jpg".
                            if (Regex.IsMatch(AX, Ext))
                            {
                                AddFolderListBox.Items.Remove(Fpa);
                            }
                        }
                    }
                }
            }
            catch (ArgumentException)
            {
                // The notice goes to the top of PlayLogIndex_List rather than into a dialog, and
                // no item has been added by this point.
                PlayLogIndex_List.Items.Insert(0, "メタ文字は使用出来ません");
                AddFolderListBox.Items.Clear();
                return;
            }

            #endregion ファイル拡張子かファイル名で除外する

            //last読み込みファイルの数を数える
            int AddCountAndLast = AddFolderListBox.Items.Count;
            // The limit counts every remaining candidate, including paths already in the preset,
            // because duplicates are skipped only later. Example: a last number of 4990 plus 11
            // candidates gives 5001, which cancels the whole load and leaves the candidates in
            // AddFolderListBox.
            if (AddCountAndLast + PassNumberIDLast > 5000)
            {
                //5000行を超えている場合の処理
                MessageBox.Show("読み込もうとしているファイルの総数は  " + AddCountAndLast + "  です" + "\n" + "読込後の総計ファイル数が5000を超えているのでキャンセルします");
            }
            else
            {
                //重複除外処理
                //ファイルを除外するリストを作る
                string[] Remove_Pass2 = AddFolderListBox.Items.Cast<string>().ToArray();
                //ファイルを除外する基の
                string[] Remove_Pass3 = ListPass.Items.Cast<string>().ToArray();
                int CheckSameFile = 0;

                #region 検索結果内にWrap内コレクションと同じものがあれば除去して保存

                // Each candidate is checked first against the preset's path list. It is then
                // checked against the path text box of every item numbered from 1 up to the
                // counter value. It is added only when neither check finds it.
                foreach (string CompRemov in Remove_Pass2)
                {
                    foreach (string LoadedPath in Remove_Pass3)
                    {
                        if (CompRemov == LoadedPath)
                        {
                            CheckSameFile = CheckSameFile + 1;
                        }
                    }
                    //CheckSameFileが0だったら
                    if (CheckSameFile == 0)
                    {
                        //拡張子が不明な場合Missなどを代替ファイルの表示する処理入れる
                        bool IsNewPath = true;

                        //フォルダー判定用
                        bool checkFolder = System.IO.Directory.Exists(CompRemov);

                        //ファイル
                        if (checkFolder || !checkFolder)
                        {
                            //フォルダ
                            //重複検査
                            TextBox StackPa = (TextBox)StackP.FindName(StackT_Nm);
                            // v2 is read from the same counter text box as PassNumberIDLast. For
                            // each number v, the inner panel preset name + "____l_Grid_l____" + v
                            // and its text box preset name + "____l_Pass_l____" + v are looked up,
                            // so both controls must exist for every number in 1..v2.
                            int v = 1;
                            int v2 = int.Parse(StackPa.Text);
                            while (v <= v2)
                            {
                                string Grids_NameG1 = LoadPresetList.Text + "____l_Grid_l____" + v;
                                WrapPanel ItemWrap = (WrapPanel)myWrap.FindName(Grids_NameG1);
                                string Passs_NameG1 = LoadPresetList.Text + "____l_Pass_l____" + v;
                                TextBox PathBox = (TextBox)ItemWrap.FindName(Passs_NameG1);
                                if (CompRemov == PathBox.Text)
                                {
                                    IsNewPath = false;
                                }
                                v = v + 1;
                            }
                        }
                        if (IsNewPath == true)
                        {
                            string fName = CompRemov;
                            string iconpass = @"\@SystemIcon\" + "NoData.jpg";
                            string Rubbi = "File解説入力欄";
                            string OpTextFile = "False                    NoData NoData 2 000";
                            // Every new path in one call is passed the same item number, the value
                            // parsed from Numbering. Each call also gets the same placeholder icon
                            // path and default description text.
                            int Number = LNumbering;
                            string LFtypeMM = "Normal";

                            LoadPicMicro(ref fName, ref iconpass, ref Rubbi, ref OpTextFile, ref Number, ref LFtypeMM);

                            //MicroMiniファイルに拡張子jpgのみフォルダシステムアイコンsaveする作業
                            string DirW = Environment.CurrentDirectory;
                            string DPass = LoadPresetList.Text;
                            string ToPass = DirW + iconpass;
                            // The full-width ￥ is an ordinary character, not a path separator. So
                            // the target is a single file in the preset's MM\SamP folder, with a
                            // name that starts with "@SystemIcon￥" and ends in ".jpg.jpg". The
                            // file is copied from the current directory plus iconpass only when it
                            // is missing.
                            string ToPassMM = DirW + @"\MM\SamP\" + DPass + @"\@SystemIcon￥" + "NoData.jpg" + ".jpg";
                            if (File.Exists(ToPassMM))
                            {
                                //NOTHING
                            }
                            else
                            {
                                System.IO.File.Copy(ToPass, ToPassMM, true);
                            }

                            //サムネイルにファイル読み込んで作るコピーコードと同じ
                            string LPresetname = LoadPresetList.Text;
                            //LastFile競合対応
                            PassNumberIDLast = PassNumberIDLast + 1;
                            string PassNumberID = LPresetname + "____l_Pass_l____" + PassNumberIDLast;
                            string FNBname = LPresetname + "____l_ButtonA_l____" + PassNumberIDLast;
                            TextBox PassNumberID_Box = (TextBox)PictureWrap.FindName(PassNumberID);
                            string LastWrapPass2 = PassNumberID_Box.Text;

                            //メタリセット
                            string MetaName = MetaChange_Lt.setMeta(LastWrapPass2);
                            string ImageMode = "All";
                            string OwnMetaName = "";
                            string UpDateType = "AllUpdate";
                            CreateThumb(ref LastWrapPass2, ref MetaName, ref FNBname, ref ImageMode, ref OwnMetaName, ref UpDateType);
                        }
                    }
                    //除外カウンターを恒等演算子【0】に戻す
                    CheckSameFile = 0;
                }

                #endregion 検索結果内にWrap内コレクションと同じものがあれば除去して保存

                #region OSE用処理が必要なので呼び出し

                //追加済みリストボックスをすべて掃除
                AddFolderListBox.Items.Clear();

                #endregion OSE用処理が必要なので呼び出し
            }
        }

        /// <summary>
        /// Lists the entries under textpass level by level, down to the depth from
        /// SearchFolderSetteing_comboGL, with at most five levels. It thins them with the same step
        /// labels as the add scan and appends them to AddFolderListBox in descending order. Unlike
        /// the add scan, thinning applies at every level, and an opened folder is listed itself as
        /// well as having its contents scanned.
        /// </summary>
        private void InFolder_Delete_func(ref string Numbering , ref string BAISUU ,ref string textpass)
        {

            //Before Now読み込みデータ番号記憶
            int LNumbering = int.Parse(Numbering);

            //検索BAISUU後保存用
            int S_BAISUU = 0;

            //検索BAISUU変換処理
            string BAISUU3 = BAISUU;
            // Uses the same label mapping as the add scan: a step of N − 1, and 0 for ALL or any
            // other text.
            if (BAISUU3 == "ALL")
            {
                S_BAISUU = 0;
            }
            else if (BAISUU3 == "2の倍数")
            {
                S_BAISUU = 1;
            }
            else if (BAISUU3 == "3の倍数")
            {
                S_BAISUU = 2;
            }
            else if (BAISUU3 == "4の倍数")
            {
                S_BAISUU = 3;
            }
            else if (BAISUU3 == "5の倍数")
            {
                S_BAISUU = 4;
            }
            else if (BAISUU3 == "6の倍数")
            {
                S_BAISUU = 5;
            }
            else if (BAISUU3 == "7の倍数")
            {
                S_BAISUU = 6;
            }
            else if (BAISUU3 == "8の倍数")
            {
                S_BAISUU = 7;
            }
            else if (BAISUU3 == "9の倍数")
            {
                S_BAISUU = 8;
            }
            else if (BAISUU3 == "10の倍数")
            {
                S_BAISUU = 9;
            }
            else if (BAISUU3 == "15の倍数")
            {
                S_BAISUU = 14;
            }
            else if (BAISUU3 == "20の倍数")
            {
                S_BAISUU = 19;
            }
            else if (BAISUU3 == "25の倍数")
            {
                S_BAISUU = 24;
            }
            else if (BAISUU3 == "30の倍数")
            {
                S_BAISUU = 29;
            }
            else
            {
                S_BAISUU = 0;
            }

            //IF文BAISUU比較用
            int SbaisuuS = S_BAISUU;
            //最初フォルダ開けるのに必要
            int FirstCheck = 1;

            //検索フォルダ呼び出し
            string FolderPass = textpass;

            //検索機能ダミー
            List<string> FolderPass2 = new List<string>();
            // FolderPass2 to FolderPass5 hold the folders found at levels 1 to 4, which are opened
            // at levels 2 to 5.
            List<string> FolderPass3 = new List<string>();
            List<string> FolderPass4 = new List<string>();
            List<string> FolderPass5 = new List<string>();

            //検索フォルダ数取得
            int Ser_setNumber = int.Parse(SearchFolderSetteing_comboGL.Text);

            List<string> fExpKeyCopy = new List<string>();

            //パス読み込んでくる専用道関数
            IEnumerable<string> currentDirectory = Directory.EnumerateFileSystemEntries(FolderPass, "*", SearchOption.TopDirectoryOnly);

            #region 抜けない配下フォルダを覗くAである　一回目

            foreach (string value in currentDirectory)
            {
                // A folder is queued for the next level whenever the depth allows, whether or not
                // the step picks it. So skipped folders are still opened.
                if (Ser_setNumber >= 2)
                {
                    bool fa = System.IO.Directory.Exists(value);
                    if (fa)
                    {
                        //ディレクトリを一つ掘る
                        FolderPass2.Add(value);
                    }
                }
                // At this level the counter runs across the whole root listing. With "2の倍数" (step
                // 1) and entries e0 to e4, the entries e0, e2 and e4 are listed.
                if (SbaisuuS == 0 || FirstCheck == 1)
                {
                    fExpKeyCopy.Add(value);
                    SbaisuuS = S_BAISUU;
                    FirstCheck = 0;
                }
                else if (SbaisuuS >= 0)
                {
                    SbaisuuS--;
                }
            }

            #endregion 抜けない配下フォルダを覗くAである　一回目

            #region 抜けない配下フォルダを覗くAである2
            if (Ser_setNumber >= 2)
            {
                foreach (string value in FolderPass2)
                {
                    // The counter and first-entry flag are reset for each folder opened. So the
                    // first entry of every folder is always listed, and the step restarts inside
                    // each folder.
                    SbaisuuS = S_BAISUU;
                    FirstCheck = 1;
                    IEnumerable<string> currentDirectory2 = Directory.EnumerateFileSystemEntries(value, "*", SearchOption.TopDirectoryOnly);
                    foreach (string value2 in currentDirectory2)
                    {
                        if (Ser_setNumber >= 3)
                        {
                            bool fa = System.IO.Directory.Exists(value2);
                            if (fa)
                            {
                                //ディレクトリを一つ掘る
                                FolderPass3.Add(value2);
                            }
                        }
                        if (SbaisuuS == 0 || FirstCheck == 1)
                        {
                            fExpKeyCopy.Add(value2);
                            SbaisuuS = S_BAISUU;
                            FirstCheck = 0;
                        }
                        else if (SbaisuuS >= 0)
                        {
                            SbaisuuS--;
                        }
                    }
                }
            }

            #endregion 抜けない配下フォルダを覗くAである2

            #region 抜けない配下フォルダを覗くAである3
            if (Ser_setNumber >= 3)
            {
                foreach (string value in FolderPass3)
                {
                    SbaisuuS = S_BAISUU;
                    FirstCheck = 1;
                    IEnumerable<string> currentDirectory3 = Directory.EnumerateFileSystemEntries(value, "*", SearchOption.TopDirectoryOnly);
                    foreach (string value2 in currentDirectory3)
                    {

                        if (Ser_setNumber >= 4)
                        {
                            bool fa = System.IO.Directory.Exists(value2);
                            if (fa)
                            {
                                //ディレクトリを一つ掘る
                                FolderPass4.Add(value2);
                            }
                        }
                        if (SbaisuuS == 0 || FirstCheck == 1)
                        {
                            fExpKeyCopy.Add(value2);
                            SbaisuuS = S_BAISUU;
                            FirstCheck = 0;
                        }
                        else if (SbaisuuS >= 0)
                        {
                            SbaisuuS--;
                        }
                    }
                }
            }

            #endregion 抜けない配下フォルダを覗くAである3

            #region 抜けない配下フォルダを覗くAである4
            if (Ser_setNumber >= 4)
            {
                foreach (string value in FolderPass4)
                {
                    SbaisuuS = S_BAISUU;
                    FirstCheck = 1;
                    IEnumerable<string> currentDirectory4 = Directory.EnumerateFileSystemEntries(value, "*", SearchOption.TopDirectoryOnly);
                    foreach (string value2 in currentDirectory4)
                    {
                        if (Ser_setNumber >= 5)
                        {
                            bool fa = System.IO.Directory.Exists(value2);
                            if (fa)
                            {
                                //ディレクトリを一つ掘る
                                FolderPass5.Add(value2);
                            }
                        }
                        if (SbaisuuS == 0 || FirstCheck == 1)
                        {
                            fExpKeyCopy.Add(value2);
                            SbaisuuS = S_BAISUU;
                            FirstCheck = 0;
                        }
                        else if (SbaisuuS >= 0)
                        {
                            SbaisuuS--;
                        }
                    }
                }
            }

            #endregion 抜けない配下フォルダを覗くAである4

            #region 抜けない配下フォルダを覗くAである5
            // Nothing is queued beyond this level, so a depth above 5 behaves like 5.
            if (Ser_setNumber >= 5)
            {
            foreach (string value in FolderPass5)
            {
                SbaisuuS = S_BAISUU;
                FirstCheck = 1;
                IEnumerable<string> currentDirectory5 = Directory.EnumerateFileSystemEntries(value, "*", SearchOption.TopDirectoryOnly);
                foreach (string value2 in currentDirectory5)
                {
                    if (SbaisuuS == 0 || FirstCheck == 1)
                    {
                        fExpKeyCopy.Add(value2);
                        SbaisuuS = S_BAISUU;
                        FirstCheck = 0;
                    }
                    else if (SbaisuuS >= 0)
                    {
                        SbaisuuS--;
                    }
                }
            }
            }
            #endregion 抜けない配下フォルダを覗くAである5

            // A path that is a prefix of another sorts before it. After Sort and Reverse, every
            // entry inside a folder therefore comes before that folder's own path.
            fExpKeyCopy.Sort();
            fExpKeyCopy.Reverse();

            #region PassToファイル

            //検索状態をもって出力
            foreach (string value in fExpKeyCopy)
            {
                // Items are appended after whatever AddFolderListBox already holds.
                AddFolderListBox.Items.Add(value);
            }

            #endregion PassToファイル
        }
    }
}

        #endregion New機能
