/*
 * Handles clicks on the group tiles of the preset group panel and keeps the tile controls, two
 * list boxes and a group list file in step. Each tile is a set of controls whose names are the
 * group name plus a fixed suffix such as Grid, Text, Image or Label, so every handler rebuilds
 * those names from a group name and finds the controls with FindName. A tile's label carries a
 * leading position number, a status word and a trailing group number, and the handlers read these
 * parts with anchored regexes. A left click either swaps two tiles in sort mode or opens a group
 * while capping how many stay opened, and the context menu handlers find their target tile through
 * InText__p, which the right-click handler fills. Group order is saved by rewriting
 * @PresetListGroup.txt in Shift_JIS.
 */
using System;
using System.Collections.Generic;						// List型宣言用
using System.IO;										// ファイルの読み書き用
using System.Linq;										// Entity Framework + SQL文 + セグメントで取り出した文字列の格納用配列の準備 + SelectやEnumerableメソッド使用のため
using System.Text;										// 文字符合化
using System.Text.RegularExpressions;					// 正規表現(文字列の一部のみ置き換えや、コンマ区切りして配列に格納など)
using System.Threading;									// Thread.Sleep()スレッド停止時間指定で使用(マルチスレッド時の順番待ち他で利用)
using System.Timers;									// Timer()関数使用用
using System.Windows;									// Window画面を操作するときのクラスライブラリ
using System.Windows.Controls;							// TextBox,ListBoxコントロール操作クラス
using System.Windows.Input;								// Keyboard.Focus(), Keyboard.IsKeyDown()キーボード入力、コンボボックス入力系操作で使用
using System.Windows.Interop;							// Window画面を追加操作するときのクラスライブラリ
using System.Windows.Media;								// Brush色系統
using System.Windows.Media.Imaging;						// BitmapImage
using System.Threading.Tasks;							// Taskのawait用


namespace Pix_Lunch
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Handles a left click on a group tile. In sort mode the first click records the source tile
        /// and the second click swaps the two tiles. Outside sort mode the click opens the group.
        /// </summary>
        private void GroupImage_LeftClick(object sender, EventArgs e)
        {
            // Sort mode swaps tiles in two clicks. CopyNameMode is the flag that says a first tile
            // has already been picked, so this branch handles the first click and the next click
            // lands in the branch below.
            if (GroupSortMode_Check.IsChecked == true && CopyNameMode.IsChecked == false)
            {
                // The up-arrow cursor shows that a source tile is being held; the second click
                // puts the normal arrow back.
                Mouse.OverrideCursor = Cursors.UpArrow;

                Image TempImage = (Image)sender;
                string TempImageName = TempImage.Name;
                string PictureWrap_Name = Regex.Replace(TempImageName, "____l_Image_l____", "");

                // InText keeps the first tile's bare group name until the second click reads it
                // back.
                InText.Text = PictureWrap_Name;

                CopyNameMode.IsChecked = true;
                return;
            }
            else if (GroupSortMode_Check.IsChecked == true && CopyNameMode.IsChecked == true)
            {
                // 名前交換モードでドラッグ開始したのを受けて、ここで終了

                Image TempImage = (Image)sender;
                string TempImageName = TempImage.Name;
                string PictureWrap_Name = Regex.Replace(TempImageName, "____l_Image_l____", "");

                // OutText receives the second tile's group name. From here on, Name2 is the
                // second-clicked group and Name3 is the first-clicked group.
                OutText.Text = PictureWrap_Name;

                Mouse.OverrideCursor = Cursors.Arrow;


                string PictureWrap_Name2 = OutText.Text;
                string PictureWrap_Name3 = InText.Text;


                // Captures the leading run of digits of a label, which is its position number. It
                // matches an empty string when the label starts with no digit, and an empty match
                // prints as an empty string when concatenated.
                Regex rPlaceNo = new Regex(@"(^\d*)", RegexOptions.IgnoreCase);


                // These are the controls of the first-clicked tile. A missing control makes the
                // cast return null, and the member access that follows throws.
                WrapPanel WP4 = (WrapPanel)PictureWrap.FindName(PictureWrap_Name3 + "____l_Grid_l____");
                TextBox       PictureTextBox_Out = (TextBox)PictureWrap.FindName(PictureWrap_Name3 + "____l_Text_l____");
                Image         PictureImage_Out   = (Image)PictureWrap.FindName(PictureWrap_Name3 + "____l_Image_l____");
                Label           PictureLabel_Out = (Label)PictureWrap.FindName(PictureWrap_Name3 + "____l_Label_l____");

                // The first tile's label is split into its position number m1 and the remaining
                // text nameOut. The number stays with the slot, while the text moves to the other
                // tile.
                string nameOut = "" + PictureLabel_Out.Content;

                Match m1 = rPlaceNo.Match(nameOut);
                nameOut = Regex.Replace(nameOut, @"(^\d*)", "");



                // These are the controls of the second-clicked tile. Its label is split the same
                // way into m2 and nameIn.
                WrapPanel WP4_2      = (WrapPanel)PictureWrap.FindName(PictureWrap_Name2 + "____l_Grid_l____");
                TextBox   PictureTextBox_2 = (TextBox)PictureWrap.FindName(PictureWrap_Name2 + "____l_Text_l____");
                Image     PictureImage_2   = (Image)PictureWrap.FindName(PictureWrap_Name2 + "____l_Image_l____");
                Label     PictureLabel_2   = (Label)PictureWrap.FindName(PictureWrap_Name2 + "____l_Label_l____");

                string nameIn = "" + PictureLabel_2.Content;

                Match m2 = rPlaceNo.Match(nameIn);
                nameIn = Regex.Replace(nameIn, @"(^\d*)", "");


                // The name scope is swapped before the controls are renamed. Each of the first
                // tile's names is unregistered and then registered again for the matching control
                // of the second tile. After the rename below, FindName on either group name
                // returns the controls that now carry that name. Grid names are registered through
                // PresetGroup_Wrap rather than the window.
                this.UnregisterName(WP4.Name);
                this.UnregisterName(PictureTextBox_Out.Name);
                this.UnregisterName(PictureImage_Out.Name);
                this.UnregisterName(PictureLabel_Out.Name);
                this.RegisterName(
                PictureTextBox_Out.Name,
                PictureTextBox_2
            );
                this.RegisterName(
                PictureImage_Out.Name,
                PictureImage_2
            );
                this.RegisterName(
                PictureLabel_Out.Name,
                PictureLabel_2
            );

                PresetGroup_Wrap.RegisterName(WP4.Name,
                WP4_2
            );

                // This is the same exchange for the second tile's names, which are now bound to
                // the first tile's controls.
                this.UnregisterName(WP4_2.Name);
                this.UnregisterName(PictureTextBox_2.Name);
                this.UnregisterName(PictureImage_2.Name);
                this.UnregisterName(PictureLabel_2.Name);
                this.RegisterName(
                PictureTextBox_2.Name,
                PictureTextBox_Out
            );
                this.RegisterName(
                PictureImage_2.Name,
                PictureImage_Out
            );
                this.RegisterName(
                PictureLabel_2.Name,
                PictureLabel_Out
            );

                PresetGroup_Wrap.RegisterName(WP4_2.Name,
                WP4
            );



                // The first tile's controls take the second group's names and text. Its slot now
                // shows group Name2 but keeps the slot's own position number m1.
                WP4.Name             = PictureWrap_Name2 + "____l_Grid_l____";
                PictureTextBox_Out.Name   = PictureWrap_Name2 + "____l_Text_l____";
                PictureImage_Out.Name     = PictureWrap_Name2 + "____l_Image_l____";

                PictureTextBox_Out.Text = PictureWrap_Name2;

                PictureLabel_Out.Name    = PictureWrap_Name2 + "____l_Label_l____";

                // Example: if the first label is "1 読込済 …" and the second is "2 未読込 …", this label
                // becomes "1 未読込 …" and the other one becomes "2 読込済 …".
                PictureLabel_Out.Content = m1 + nameIn;

                // The colour follows the status word that moved in: red for 読込済 and dark blue for
                // 未読込. A label with neither word keeps its current colour.
                if (Regex.IsMatch ("" + PictureLabel_Out.Content, "読込済"))
                {
                    PictureLabel_Out.Foreground = Brushes.Red;
                }
                else if (Regex.IsMatch ("" + PictureLabel_Out.Content, "未読込"))
                {
                    PictureLabel_Out.Foreground = Brushes.DarkBlue;
                }


                // This mirrors the step above: the second tile's controls now carry the first
                // group's names and text, together with that slot's number m2.
                WP4_2.Name       = PictureWrap_Name3 + "____l_Grid_l____";
                PictureTextBox_2.Name     = PictureWrap_Name3 + "____l_Text_l____";
                PictureImage_2.Name       = PictureWrap_Name3 + "____l_Image_l____";
                PictureTextBox_2.Text     = PictureWrap_Name3;

                PictureLabel_2.Name      = PictureWrap_Name3 + "____l_Label_l____";
                PictureLabel_2.Content = m2 + nameOut;

                if (Regex.IsMatch ("" + PictureLabel_2.Content, "読込済"))
                {
                    PictureLabel_2.Foreground = Brushes.Red;
                }
                else if (Regex.IsMatch ("" + PictureLabel_2.Content, "未読込"))
                {
                    PictureLabel_2.Foreground = Brushes.DarkBlue;
                }


                // Both thumbnails are reloaded from each group's folder.jpg under the working
                // directory. This control now carries Name2, so it reads the folder named by
                // OutText.
                PictureImage_Out.Source = null;
                String UserPath = System.Environment.CurrentDirectory;
                string Folder = @"\MM\SamP\" + OutText.Text + @"\folder.jpg";
                string Path = UserPath + Folder;

                // The image is decoded from an in-memory copy of the file, so no file stream stays
                // open on folder.jpg. WriteableBitmap copies the decoded pixels, which lets the
                // memory stream be closed right after.
                System.IO.MemoryStream bitmapTransfer2 = new MemoryStream(File.ReadAllBytes(Path));
                var bitmap2 = new WriteableBitmap(BitmapFrame.Create(bitmapTransfer2)); //jpgやpngのファイルから直接BitmapImageに変換
                bitmapTransfer2.Close();    //メモリストリームを閉じる

                PictureImage_Out.Source = bitmap2;


                PictureImage_2.Source = null;
                // The other control now carries Name3, so it gets the folder image of the
                // first-clicked group, named by InText.
                string Folder2 = @"\MM\SamP\" + InText.Text + @"\folder.jpg";
                string Path2 = UserPath + Folder2;

                System.IO.MemoryStream bitmapTransfer22 = new MemoryStream(File.ReadAllBytes(Path2));
                var bitmap22 = new WriteableBitmap(BitmapFrame.Create(bitmapTransfer22)); //jpgやpngのファイルから直接BitmapImageに変換
                bitmapTransfer22.Close();    //メモリストリームを閉じる

                PictureImage_2.Source = bitmap22;



                // Group_ListBox is rebuilt in slot order. Each entry gets its label's position
                // number and a space as a prefix, the list is sorted, and the prefix is then
                // stripped again. For example, "2 beta" and "1 alpha" sort to alpha first and then
                // beta.
                List<string> TempList = new List<string>();
                string[] TempListGroup = Group_ListBox.Items.Cast<string>().ToArray();
                foreach (var TempListGroup_value in TempListGroup)
                {
                    Label Temp_label2 = (Label)PictureWrap.FindName(TempListGroup_value + "____l_Label_l____");
                    string nametemp = "" + Temp_label2.Content;

                    Match m3 = rPlaceNo.Match(nametemp);

                    TempList.Add(m3 + " " + TempListGroup_value);
                }

                Group_ListBox.Items.Clear();
                TempList.Sort();
                foreach (String item in TempList)
                {
                    // Removes the position number and then the separating space, which leaves the
                    // bare group name.
                    string item2 = Regex.Replace(item, @"(^\d*)", "");
                    item2 = Regex.Replace(item2, @"(^\s*)", "");
                    Group_ListBox.Items.Add(item2);
                }


                // The group order file is truncated first and then reopened for appending. It gets
                // one group name per line, in Shift_JIS, in the new list box order.
                string Folder3 = @"\MM\SysF\@PresetListGroup.txt";
                string Path3 = UserPath + Folder3;

                StreamWriter writer3 = new StreamWriter(Path3, false, Encoding.GetEncoding("shift_jis"));
                writer3.Write("");
                writer3.Close();

                StreamWriter sw3 = new StreamWriter(Path3, true, Encoding.GetEncoding("shift_jis"));

                string[] ItemNameList3 = Group_ListBox.Items.Cast<string>().ToArray();
                foreach (string item3 in ItemNameList3)
                {
                    sw3.WriteLine(item3);
                }
                sw3.Close();


                // 名前交換して再ロード終了後　false解除
                CopyNameMode.IsChecked = false;

                // Forces a collection now that both images point to new bitmaps and the old ones
                // are no longer referenced here.
                GC.Collect();
                return;
            }
            else if (GroupSortMode_Check.IsChecked == false)
            {
                // Outside sort mode, a click opens the clicked group. TempImageName2 is the bare
                // group name, and the grid name is derived from the image name by swapping the
                // suffix.
                Image TempImage = (Image)sender;
                string TempImageName = TempImage.Name;

                string TempImageName2 = Regex.Replace(TempImage.Name, "____l_Image_l____", "");

                string PictureGroup_Grid_Name = Regex.Replace(TempImageName, "____l_Image_l____", "____l_Grid_l____");



                WrapPanel WPtemp = (WrapPanel)PresetGroup_Wrap.FindName(PictureGroup_Grid_Name);




                // PicThumb_NotOrEnos_ListBox lists the opened groups, with the most recently
                // clicked one at index 0. A group that is already listed is moved to the front
                // here.
                string[] ItemNameList3 = PicThumb_NotOrEnos_ListBox.Items.Cast<string>().ToArray();
                foreach (var item3 in ItemNameList3)
                {
                    if (item3 == TempImageName2)
                    {
                        PicThumb_NotOrEnos_ListBox.Items.Remove(TempImageName2);
                        PicThumb_NotOrEnos_ListBox.Items.Insert(0, TempImageName2);
                    }
                }



                // 無制限 is no limit: nothing is unloaded by it.
                int OpenLocalSetupNum = OpenLocalSetupNum_Cmb.Text == "無制限" ? int.MaxValue : int.Parse(OpenLocalSetupNum_Cmb.Text);
                int ItemNum2           = PicThumb_NotOrEnos_ListBox.Items.Count;

                // 指定リスト数まで合致したら相殺リストの合致項目以外を削除(同時読込のため)
                if (ItemNum2 >= OpenLocalSetupNum)
                {
                    // Positions count from 1. The first OpenLocalSetupNum entries are kept, and
                    // each later entry whose name is not among them is cleared through
                    // ClearPictureGroup_macro_Func, which reads its target from InText__p. For
                    // example, with a limit of 2 and entries A, B, C, only C is cleared. Entries
                    // are not removed from the list box in this loop.
                    string[] ItemNameList5 = PicThumb_NotOrEnos_ListBox.Items.Cast<string>().ToArray();
                    int ListPosition = 1;

                    List<string> TempList3 = new List<string>();

                    foreach (var item4 in ItemNameList5)
                    {

                        if (ListPosition <= OpenLocalSetupNum)
                        {
                            TempList3.Add(item4);
                        }
                        else if (ListPosition > OpenLocalSetupNum)
                        {
                            // An entry past the limit that repeats a kept name is skipped. A group
                            // that is still in the kept set is therefore never cleared.
                            string Temp_check = "OK";
                            foreach (string item5 in TempList3)
                            {
                                if (item5 == item4)
                                {
                                    Temp_check = "NG";
                                }
                            }

                            if (Temp_check == "OK")
                            {
                                InText__p.Text = item4 + "____l_Image_l____";

                                ClearPictureGroup_macro_Func();
                            }
                        }

                        ++ListPosition;
                    }
                }

                LoadPresetList.Text = TempImageName2;


                // A group that is not listed yet is inserted at the front and loaded with
                // PresetLoad_Func. A listed group was only moved to the front above and is not
                // loaded again.
                bool Temp_contain = PicThumb_NotOrEnos_ListBox.Items.Contains(TempImageName2);

                if (Temp_contain == false)
                {
                    PicThumb_NotOrEnos_ListBox.Items.Insert(0, LoadPresetList.Text);
                    PresetLoad_Func(ref TempImageName2);
                }


                #region
                // 次　複数同時表示モード・ソロ表示モード存在、ソロ表示モードは最初に選択された選択アイテム以外は消去、複数同時表示モードは、すべて表示

                if (MultiShowMode.IsChecked == false)
                {

                    // Solo mode makes only the clicked group's GroupGrid visible and collapses the
                    // GroupGrid of every other opened group, then switches the screen to picture
                    // mode.
                    string[] PicThumb_NotOrEnos_ListBoxItemsList = PicThumb_NotOrEnos_ListBox.Items.Cast<string>().ToArray();
                    foreach (var item in PicThumb_NotOrEnos_ListBoxItemsList)
                    {
                        WrapPanel PicThumb_NotOrEnos_ListBox_Item_CG = (WrapPanel)PictureWrap.FindName(item + "____l_GroupGrid_l____");

                        if (TempImageName2 == item)
                        {

                            PicThumb_NotOrEnos_ListBox_Item_CG.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            PicThumb_NotOrEnos_ListBox_Item_CG.Visibility = Visibility.Collapsed;
                        }
                    }

                    string mode4 = "PictureMode";
                    ScreenModeChange_func(ref mode4);

                }
                else if (MultiShowMode.IsChecked == true)
                {
                    // Multi mode makes the GroupGrid of every opened group visible and switches
                    // the screen to the multiple-picture layout.
                    string[] PicThumb_NotOrEnos_ListBoxItemsList7 = PicThumb_NotOrEnos_ListBox.Items.Cast<string>().ToArray();
                    foreach (string item in PicThumb_NotOrEnos_ListBoxItemsList7) 
                    {
                        WrapPanel PicThumb_NotOrEnos_ListBox_Item_CG = (WrapPanel)PictureWrap.FindName(item + "____l_GroupGrid_l____");

                        PicThumb_NotOrEnos_ListBox_Item_CG.Visibility = Visibility.Visible;
                    }

                    string mode4 = "MultiplePicture";
                    ScreenModeChange_func(ref mode4);
                }
                #endregion

                PlayListGroup_Btn.Uid = "Off";

                //一旦コンボボックスを空にしてから
                LoadingPassList_Combo.Items.Clear();

                // The opened group's path list is held in a ComboBox nested in its TittleSub
                // panel. Its items are copied into LoadingPassList_Combo, which was cleared first
                // so that no paths from the previously opened group remain.
                string   TittleNamesubSP = this.LoadPresetList.Text + "____l_TittleSub_l____";
                StackPanel TitleSubPanel = (StackPanel)WPtemp.FindName(TittleNamesubSP);

                string LoadToPassComboName = this.LoadPresetList.Text + "____l_tFpassT_l____";
                ComboBox LoadToPassComboChild = (ComboBox)TitleSubPanel.FindName(LoadToPassComboName);

                string[] ItemNameList = LoadToPassComboChild.Items.Cast<string>().ToArray();
                foreach (string item in ItemNameList)
                {
                    LoadingPassList_Combo.Items.Add(item);
                }

                LoadingPassList_Combo.SelectedIndex = 0;

                Keyboard.Focus(PictureDock);
            }


            // Runs after a preset is opened. While the list is longer than the limit, the entry at index N is
            // cleared and removed. One call removes only that one entry.
            int OpenLocalSetupNum10 = OpenLocalSetupNum_Cmb.Text == "無制限" ? int.MaxValue : int.Parse(OpenLocalSetupNum_Cmb.Text);
            // Both sort-mode branches return before this point, so this check follows an open. The
            // position here is 0-based: with a limit of 3 and four entries, index 3 goes, which is
            // the fourth and oldest entry. The loop runs over an array copy, so removing from
            // Items inside the loop is allowed.
            int ItemNum10 = PicThumb_NotOrEnos_ListBox.Items.Count;

            if (ItemNum10 > OpenLocalSetupNum10)
            {
                string[] ItemNameList11 = PicThumb_NotOrEnos_ListBox.Items.Cast<string>().ToArray();
                int ListPosition = 0;

                foreach (var item4 in ItemNameList11)
                {
                    if (ListPosition == OpenLocalSetupNum10)
                    {
                        InText__p.Text = item4 + "____l_Image_l____";

                        ClearPictureGroup_macro_Func(); // 名前割り当て

                        PicThumb_NotOrEnos_ListBox.Items.Remove(item4); // リストボックス除去
                    }

                    ++ListPosition;
                }
            }

            // With at most one opened group, the window falls back to the single-picture layout
            // and unchecks multi mode. This also happens when the list is empty.
            if (PicThumb_NotOrEnos_ListBox.Items.Count <= 1)
            {
                ManyLPpreset_Jump_Btn.Visibility = Visibility.Visible;
                OneLPpreset_Jump_Btn.Visibility = Visibility.Collapsed;

                // セットリスト二つ目以上のコンテンツ非表示に
                ManyLPpreset_Dock.Visibility      = Visibility.Collapsed;
                // 開くボタンと同時に再生の切り替えボタン表示
                TopMenuDock.Visibility            = Visibility.Visible;

                MultiShowMode.IsChecked = false;

                string mode4 = "PictureMode";
                ScreenModeChange_func(ref mode4);
            }

            return;
        }
        // PictureBox おまけ機能
        private void GrobalGroupSort_Btn_Click(object sender, RoutedEventArgs e)
        {
            // rGroupName takes the last non-space token of a string, and rNameRe takes the first
            // one.
            Regex rGroupName = new Regex(@"(\S*$)", RegexOptions.IgnoreCase);
            Regex rNameRe = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);

            // The count label is reduced to its number: leading digits, then a leading word, then
            // spaces are removed, and the first remaining token is parsed. For example, "Loaded 3
            // items" becomes "3". Int32.Parse throws if that token is not a number.
            string TotalLoadItemsAllCountTextStr    = "" + TotalLoadItemsAllCount.Content;

                TotalLoadItemsAllCountTextStr = Regex.Replace(TotalLoadItemsAllCountTextStr,    @"(^\d*)", "");
                TotalLoadItemsAllCountTextStr = Regex.Replace(TotalLoadItemsAllCountTextStr,    @"(^\w*)", "");
                TotalLoadItemsAllCountTextStr = Regex.Replace(TotalLoadItemsAllCountTextStr,    @"(^\s*)", "");
                Match m22 = rNameRe.Match(
                            TotalLoadItemsAllCountTextStr);

            int LoadedItemCount = Int32.Parse(m22 + "");

            // Re-sorting takes apart and rebuilds every tile, so it runs only when the parsed
            // loaded count is zero.
            if (LoadedItemCount == 0)
            {
                List<string> TempStringList = new List<string>();
                string[] TempPresetItemName2 = Group_ListBox.Items.Cast<string>().ToArray();
                foreach (var TempItemName2 in TempPresetItemName2)
                {
                    string PictureItemName  = TempItemName2 + "____l_Grid_l____";
                    string LabelName       = TempItemName2 + "____l_Label_l____";

                    WrapPanel PresetGroupParentWP    = (WrapPanel)PresetGroup_Wrap.FindName(PictureItemName);
                    Label LabelCountLoad = (Label)PresetGroupParentWP.FindName(LabelName);

                    // The sort key is the label's last non-space token, the group number, or empty
                    // if the label ends in a space. It is zero-padded so "2組" sorts before "10組".
                    Match m = rGroupName.Match(
                                "" + LabelCountLoad.Content);

                // Padding only lengthens keys shorter than four characters; a longer token stays
                // as it is. The group name after the space breaks ties between equal keys.
                TempStringList.Add((m + "").PadLeft(4, '0') + " " + TempItemName2);
                }

                Group_ListBox.Items.Clear();
                TempStringList.Sort();
                foreach (String item in TempStringList)
                {
                // Strips the padded key in three steps: the digits, then the rest of the token
                // (for example "組"), then the space. What remains is the group name.
                string item2 = Regex.Replace(item, @"(^\d*)", "");
                        item2 = Regex.Replace(item2, @"(^\w*)", "");
                        item2 = Regex.Replace(item2, @"(^\s*)", "");

                        Group_ListBox.Items.Add(item2);
                }


                // This uses the same truncate-then-append write as the swap branch, so the file
                // ends up holding the new order.
                String UserPath = System.Environment.CurrentDirectory;
                string Folder3 = @"\MM\SysF\@PresetListGroup.txt";
                string Path3 = UserPath + Folder3;

                StreamWriter writer3 = new StreamWriter(Path3, false, Encoding.GetEncoding("shift_jis"));
                writer3.Write("");
                writer3.Close();

                StreamWriter sw3 = new StreamWriter(Path3, true, Encoding.GetEncoding("shift_jis"));

                string[] ItemNameList3 = Group_ListBox.Items.Cast<string>().ToArray();
                foreach (string item3 in ItemNameList3)
                {
                    sw3.WriteLine(item3);
                }
                sw3.Close();


                // Every tile is taken apart. Its three controls leave the grid, the grid leaves
                // PresetGroup_Wrap, and all four names are unregistered, so those names are free
                // again by the time LoadingGlobalPresetFunc runs afterwards.
                string[] ItemNameList4 = Group_ListBox.Items.Cast<string>().ToArray();
                foreach (string item4 in ItemNameList4)
                {
                    string PresetNameText           = item4 + "____l_Text_l____";
                    string PictureItemName          = item4 + "____l_Grid_l____";
                    string LabelName                = item4 + "____l_Label_l____";
                    string PreImageName             = item4 + "____l_Image_l____";

                    WrapPanel PresetGroupParentWP   = (WrapPanel)PresetGroup_Wrap.FindName(PictureItemName);
                    TextBox   PresetName            = (TextBox)PresetGroupParentWP.FindName(PresetNameText);
                    Label     LabelCountLoad        = (Label)PresetGroupParentWP.FindName(LabelName);
                    Image     PresetImage           = (Image)PresetGroupParentWP.FindName(PreImageName);

                    PresetGroupParentWP.Children.Remove(PresetName);
                    PresetGroupParentWP.Children.Remove(LabelCountLoad);
                    PresetGroupParentWP.Children.Remove(PresetImage);
                    PresetGroup_Wrap.Children.Remove(PresetGroupParentWP);

                    this.UnregisterName(PresetImage.Name);
                    this.UnregisterName(LabelCountLoad.Name);
                    this.UnregisterName(PresetName.Name);
                    this.UnregisterName(PresetGroupParentWP.Name);
                }

                LoadingGlobalPresetFunc();
            }
            else
            {
                MessageBox.Show("この並び替えはローカルプリセットを一つも読み込んでいない時のみ実行できます");
            }
        }
        //-------プレイリストGroup　トップメニュー用---------
        //キャッシュクリア
        public void NowLoadedItemAllClear_func()
        {
            // Clears every group whose label reports 読込済. Leading digits and spaces are removed,
            // and the first remaining token is read as the status. Groups marked 未読込, and labels
            // with any other token, are left alone.
            Regex rName = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);
            string[] NameList = Group_ListBox.Items.Cast<string>().ToArray();
            foreach (var GroupName in NameList)
            {
                string PictureItemName = GroupName + "____l_Image_l____";
                string PictureWrap_Name = GroupName + "____l_Grid_l____";
                string PictureWrap_NameLabel = GroupName + "____l_Label_l____";



                WrapPanel WPtemp = (WrapPanel)PresetGroup_Wrap.FindName(PictureWrap_Name);
                Label PictureLabel = (Label)WPtemp.FindName(PictureWrap_NameLabel);

                string PictureLabel_Name = Regex.Replace("" + PictureLabel.Content, @"(^\d*)", "");
                PictureLabel_Name = Regex.Replace(PictureLabel_Name, @"(^\s*)", "");

                Match m2 = rName.Match(              
                        PictureLabel_Name);

                if ( "" + m2 == "未読込")
                {
                    // 処理なしで
                }
                else if ("" + m2 == "読込済")
                {
                    // A failed clear is retried once after a one-second pause that blocks the
                    // calling thread. A second failure only shows a message, and the loop moves on
                    // to the next group.
                    try
                    {
                        ClearPictureGroup_Func(ref PictureItemName);
                    }
                    catch
                    {
                        Thread.Sleep(1000);

                        try
                        {
                            ClearPictureGroup_Func(ref PictureItemName);
                        }
                        catch {
                                MessageBox.Show("何らかの理由でキャッシュを削除できませんでした、もう一度削除を試みてください");
                            }
                    }
                }
            }
        }

        //キャッシュクリアボタン
        private void NowLoadedItemAllClear_Btn_Click(object sender, RoutedEventArgs e)
        {
            NowLoadedItemAllClear_func();
        }



        //-----------------プレイリストGroup　トップメニュー用　グループ名変更

        private void ChangeGroupPresetName_func(Object sender, EventArgs e)
        {
        }



        private void GroupImage_RightClick(Object sender, EventArgs e)
        {
            // Builds a fresh context menu for the right-clicked tile each time. InText__p stores
            // the tile's image name, and the menu handlers read it when an item is clicked, so
            // they act on the most recently right-clicked tile.
            Image TempImage = (Image)sender;
            string TempImageName = TempImage.Name;

            // The image is looked up again by name in PictureWrap, and the new menu is attached to
            // the result of that lookup.
            Image TempImage2 = (Image)PictureWrap.FindName(TempImageName);

            InText__p.Text = TempImageName;



            // ここにコンテキストメニュー対応
            ContextMenu contextMenu = new ContextMenu();

            MenuItem AddGroupNum_Menu = new MenuItem();
            MenuItem ClearPictureGroup_Menu = new MenuItem();
            MenuItem RenamePlayListGroup_Menu = new MenuItem();
            MenuItem DeletePlayListGroup_Menu = new MenuItem();

            AddGroupNum_Menu.Header         = "コンボ数値を元にグループ番号付け";
            ClearPictureGroup_Menu.Header   = "キャッシュをクリアしてメモリ解放";
            RenamePlayListGroup_Menu.Header = "名前を変更する";
            DeletePlayListGroup_Menu.Header = "このGPアイテムを削除する";

            contextMenu.Items.Add(AddGroupNum_Menu);
            contextMenu.Items.Add(ClearPictureGroup_Menu);
            contextMenu.Items.Add(RenamePlayListGroup_Menu);
            contextMenu.Items.Add(DeletePlayListGroup_Menu);

            TempImage2.ContextMenu = contextMenu;

            // コンテキストメニュー登録
            AddGroupNum_Menu.Click         += AddGroupNum_Click;
            ClearPictureGroup_Menu.Click   += ClearPictureGroup_Click;
            RenamePlayListGroup_Menu.Click += RenamePlayListGroup_Click;
            DeletePlayListGroup_Menu.Click += DeletePlayListGroup_Click;
        }
        private void AddGroupNum_Click(Object sender, EventArgs e)
        {
            // The handler reaches the tile by turning the stored image name into its grid name and
            // label name.
            string PictureWrap_Name = Regex.Replace(InText__p.Text, "____l_Image_l____", "____l_Grid_l____");

            WrapPanel TempWP = (WrapPanel)PresetGroup_Wrap.FindName(PictureWrap_Name);

            string PictureWrap_GNPName = Regex.Replace(InText__p.Text, "____l_Image_l____", "____l_Label_l____");

            Label LabelCountLoad = (Label)TempWP.FindName(PictureWrap_GNPName);
            string LabelCount = LabelCountLoad.Content + "";
            // Replaces the label's last non-space token, its group number, with the combo text.
            // For example, a label ending in "… 2" with 5 in GlobalGroup_combo ends in "… 5". A
            // label ending in a space gets the text appended.
            string LabelCount_2 = Regex.Replace(LabelCount, @"(\S*$)", "");
            LabelCountLoad.Content = LabelCount_2 + GlobalGroup_combo.Text;



            String UserPath = System.Environment.CurrentDirectory;
            string Textout3 = Regex.Replace(InText__p.Text, "____l_Image_l____", "");
            string Folder = @"\MM\SamP\" + Textout3 + @"\@TotalNum.txt";
            string Path = UserPath + Folder;

            string text = "";
            string text1 = "";
            string text2 = "";

            // Reads the group's @TotalNum.txt in Shift_JIS and keeps its first two lines.
            StreamReader sr = new StreamReader(Path, Encoding.GetEncoding("shift_jis"));
            int I = 1;
            while ((text = sr.ReadLine()) != null)
            {
                if (I == 1)
                {
                    text1 = text;
                }
                else if (I == 2)
                {
                    text2 = text;
                }
                I++;
            }
            sr.Close();


            string Folder4 = @"\MM\SamP\" + Textout3 + @"\@TotalNum.txt";
            string Path4 = UserPath + Folder4;

            if (File.Exists(Path4) == true)
            {
                //--存在するなら処理なし--
            }
            else
            {
                StreamWriter writer4 = new StreamWriter(Path4);
            }

            //サジェストの存在の有無にかかわらずファイルの作成（または書き換え置き）してからファイル出力を指定するStreamWriter
            StreamWriter writer5 = new StreamWriter(Path4, false, Encoding.GetEncoding("shift_jis"));
            writer5.Write("");
            writer5.Close();

            //名前GlobalGroup_comboで処理を行う
            StreamWriter sw5 = new StreamWriter(Path4, true, Encoding.GetEncoding("shift_jis"));
            // The file ends up with exactly two lines: the original first line, then the new group
            // number from GlobalGroup_combo. Any lines after the second are dropped.
            sw5.WriteLine(text1);
            sw5.WriteLine(GlobalGroup_combo.Text);
            sw5.Close();
        }
    }
}
