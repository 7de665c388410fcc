/*
 * Reorders the items of the preset named in LoadPresetList. It turns each item's caption, check
 * state, group, memo and path into one whitespace-separated record led by a sort key, sorts the
 * records, and writes them back into the numbered controls in the new order. The key depends on
 * the mode the sort buttons pass in. Records whose path equals a sentinel string are not written
 * back and are removed through DeleteItems. Controls are found by names built from the preset
 * text, a fixed infix and the 1-based item number. The other handlers edit the excluded-extension
 * and loading-path lists and copy them into combo boxes in the preset's group grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Text.RegularExpressions;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;//画像リサイズ用
using System.Windows.Interop;

using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.FileIO;

namespace Pix_Lunch
{
    public partial class MainWindow : Window
    {
        // アイテム内情報ソート
        public void LocalItemsSort_func(ref string SortType, ref bool Reverse)
        {
            // Each pattern takes one whitespace-free token: Title_part takes the first, FabType
            // the last. Neither pattern uses RegexOptions.Multiline, so ^ and $ refer to the whole
            // string.
            System.Text.RegularExpressions.Regex Title_part = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex FabType = new Regex(@"(\S*$)", RegexOptions.IgnoreCase);
            // The folder list box is cleared before any item is read, and this method does not
            // refill it.
            AddFolderListBox.Items.Clear();

            // numi is the 1-based number of the item being read. pathChanged becomes true once any
            // slot is given a different path during write-back.
            int numi = 1; bool pathChanged = false;
            string GroupGridName; string TittileStaName; string PTextName; int itemCount;

            // The group grid is looked up inside PictureWrap, and the count box inside the title
            // stack. If a name is not found, FindName gives null and the next lookup on it throws.
            GroupGridName = LoadPresetList.Text + "____l_GroupGrid_l____"; WrapPanel GroupGrid_name = (WrapPanel)PictureWrap.FindName(GroupGridName);
            TittileStaName = LoadPresetList.Text + "____l_TittleStack_l____"; StackPanel TittleSta_name = (StackPanel)GroupGrid_name.FindName(TittileStaName);
            PTextName = LoadPresetList.Text + "____l_TPtext_l____"; TextBox itemCountBox = (TextBox)TittleSta_name.FindName(PTextName);
            // int.Parse throws if the count box does not hold an integer. The count bounds both
            // the read loop and the later deletions.
            itemCount = int.Parse(itemCountBox.Text);

            // Each entry holds one item: key, padded number, check state, title, group, memo and
            // path, separated by three spaces.
            List<string> itemlist = new List<string>();

            // Visits items 1 through itemCount in order. numi also becomes each record's padded item
            // number.
            for (int int0 = itemCount + 1; int0 != numi; )
            {
                string buNameFix = LoadPresetList.Text + "____l_ButtonA_l____" + numi; Button buA_HBox = (Button)PictureWrap.FindName(buNameFix);

                // Title_data is the caption with its leading digit run removed, so renumbering
                // later does not stack numbers. The run stops at the first non-digit, so "012abc
                // x" gives "abc x".
                string tittileNameFix = LoadPresetList.Text + "____l_Check_l____" + numi; CheckBox tittile_HBox = (CheckBox)PictureWrap.FindName(tittileNameFix); bool? CheckA = tittile_HBox.IsChecked; string Title_data = tittile_HBox.Content + ""; Title_data = Regex.Replace(Title_data, @"(^\d*)", "");

                string G_CombobxNameFix = LoadPresetList.Text + "____l_Gcombo_l____" + numi; ComboBox G_Combobox = (ComboBox)PictureWrap.FindName(G_CombobxNameFix);

                // Spaces in the memo become double quotes so the memo stays a single
                // whitespace-free token when the record is split again, and the "_" prefix keeps
                // an empty memo a token too. The write-back loop strips the prefix and turns the
                // quotes back into spaces.
                string TextNameFix = LoadPresetList.Text + "____l_Text_l____" + numi; TextBox TexthboxFix = (TextBox)PictureWrap.FindName(TextNameFix); string PLtext_data = "_" + TexthboxFix.Text; PLtext_data = Regex.Replace(PLtext_data, " ", "\"");
                PLtext_data = Regex.Replace(PLtext_data, "　", "\"");


                // sortIndex stays null if SortType matches no branch, and null concatenates as an
                // empty string in the record.
                string PnameFix = LoadPresetList.Text + "____l_Pass_l____" + numi; TextBox PhboxFix = (TextBox)PictureWrap.FindName(PnameFix); string sortIndex = null;

                // Every key must stay a single whitespace-free token, because the write-back loop
                // drops exactly one leading token for it. An empty key still lines up, since the
                // first strip step then removes only the separator.
                if (SortType == "ABCDE")
                {
                    try
                    {
                        // ASCII spaces and full-width U+3000 spaces are removed from the file name
                        // so it stays one token. If any step throws, the key falls back to "0000".
                        sortIndex = System.IO.Path.GetFileName(PhboxFix.Text);
                        sortIndex = Regex.Replace(sortIndex, " ", "");
                        sortIndex = Regex.Replace(sortIndex, "　", "");
                    }
                    catch
                    {
                        sortIndex = "0000";
                    }
                }
                else if (SortType == "Days")
                {
                    try
                    {
                        // The timestamp's default string form is passed to
                        // DayTimeChange.setDayTime, and its result becomes the key. If reading the
                        // time throws, "1000/00/00" is used instead.
                        DateTime WeekTimeCheck = System.IO.File.GetLastWriteTime(PhboxFix.Text);
                        sortIndex = DayTimeChange.setDayTime(WeekTimeCheck + "");
                    }
                    catch
                    {
                        sortIndex = "1000/00/00";
                    }
                }
                else if (SortType == "CreateDays")
                {
                    try
                    {
                        // Same as the Days branch, but using the file's creation time.
                        DateTime WeekTimeCheck = System.IO.File.GetCreationTime(PhboxFix.Text);
                        sortIndex = DayTimeChange.setDayTime(WeekTimeCheck + "");
                    }
                    catch
                    {
                        sortIndex = "1000/00/00";
                    }
                }
                else if (SortType == "FileType")
                {
                    try
                    {
                        // Path.GetExtension keeps the leading dot, so "pic.png" gives ".png". A
                        // path with no extension gives an empty key.
                        sortIndex = System.IO.Path.GetExtension(PhboxFix.Text);
                        sortIndex = Regex.Replace(sortIndex, " ", "");
                        sortIndex = Regex.Replace(sortIndex, "　", "");
                    }
                    catch
                    {
                        sortIndex = "UNKNOWN";
                    }
                }
                else if (SortType == "FabType")
                {
                    // The key is the caption's second-to-last token. The last token and the
                    // whitespace before it are removed, then the new last token is taken. A
                    // caption ending in "… 5 x" gives "5".
                    string TestTemp1 = tittile_HBox.Content + "";
                    sortIndex = Regex.Replace(TestTemp1, @"(\S*$)", "");
                    sortIndex = Regex.Replace(sortIndex, @"(\s*$)", "");
                    sortIndex = FabType.Match(sortIndex) + "";
                    // Values 2 to 7 are mirrored (7↔2, 6↔3, 5↔4), so the ascending sort puts the
                    // highest value first. For example, 7 becomes "2" and sorts ahead of a 3 that
                    // became "6". Any other value keeps its key.
                    if (Reverse)
                    {
                        if (sortIndex == "7") { sortIndex = "2"; }
                        else if (sortIndex == "6") { sortIndex = "3"; }
                        else if (sortIndex == "5") { sortIndex = "4"; }
                        else if (sortIndex == "4") { sortIndex = "5"; }
                        else if (sortIndex == "3") { sortIndex = "6"; }
                        else if (sortIndex == "2") { sortIndex = "7"; }
                    }   
                }
                else if (SortType == "CreateLPitems")
                {
                    string TestTemp1 = tittile_HBox.Content + ""; 
                    // The anchored pattern removes the first two caption tokens and the whitespace
                    // after each. The next line then keeps the third caption token as the key.
                    sortIndex = Regex.Replace(TestTemp1, @"(^\S*)(\s*)(\S*)(\s*)", "");
                    sortIndex = Title_part.Match(sortIndex) + "";
                }
                else if (SortType == "GroupSort") { 
                    sortIndex = G_Combobox.Text;
                    // int.Parse throws on a group text that is not an integer, which ends the
                    // whole sort. Values are padded to four digits so string order matches numeric
                    // order: 7 → "0007", 42 → "0042". Values of 1000 or more, or below 1, keep
                    // their text unchanged.
                    int TestTemp1 = int.Parse(sortIndex);
                    if ((1 <= TestTemp1) && (TestTemp1 < 10)) 
                    { sortIndex = "000" + G_Combobox.Text; }
                    else if ((10 <= TestTemp1) && (TestTemp1 < 100)) 
                    { sortIndex = "00" + G_Combobox.Text; } 
                    else if ((100 <= TestTemp1) && (TestTemp1 < 1000)) 
                    { sortIndex = "0" + G_Combobox.Text; } 
                    else if ((1000 <= TestTemp1)) { } 
                }
                else if (SortType == "DeleteMode")
                {
                    // DeleteMode uses a constant key and skips sorting, so records keep their slot
                    // order. Write-back then drops only the sentinel-path records.
                    sortIndex = "NoData";
                }

                // The padded item number breaks ties between equal keys and keeps their original
                // relative order when ascending. With key "a", items 3 and 12 compare as "0003"
                // before "0012". Without padding, "12" would sort before "3".
                string sortIndexItem = numi + ""; if ((1 <= numi) && (numi < 10)) { sortIndexItem = "000" + numi; }
                else if ((10 <= numi) && (numi < 100)) { sortIndexItem = "00" + numi; }
                else if ((100 <= numi) && (numi < 1000)) { sortIndexItem = "0" + numi; }
                else if ((1000 <= numi)) { }

                // The path goes last because it may contain spaces: everything left after the memo
                // token is taken as the path.
                string itemdata = sortIndex + "   " + sortIndexItem + "   " + tittile_HBox.IsChecked + "   " + Title_data + "   " + G_Combobox.Text + "   " + PLtext_data + "   " + PhboxFix.Text;
                itemlist.Add(itemdata);
                numi++;
            }

            // List<string>.Sort with the default comparer compares strings culture-sensitively,
            // not ordinally, so key order follows the current culture's rules.
            if (SortType != "DeleteMode") { itemlist.Sort(); }
            // An explicit reverse is applied only for these modes. FabType reverses through its
            // key mapping above. GroupSort keeps ascending order whatever Reverse is.
            if ((SortType == "ABCDE") || (SortType == "Days") || (SortType == "CreateDays") || (SortType == "CreateLPitems") || (SortType == "FileType"))
            {
                if (Reverse) { itemlist.Reverse(); }
            }

            // divi reads the current leading token without consuming it. The Replace on the same
            // line then removes that token and its trailing whitespace.
            System.Text.RegularExpressions.Regex divi = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);

            // int1 is the slot being written. It advances only for kept records, so kept records
            // fill slots 1, 2, 3… with no gaps. deletedCount counts the dropped records.
            int int1 = 1; 
            int deletedCount = 0;
            
            foreach (string SortedItem in itemlist)
            {
                // The record is consumed from the front one token at a time; once every field
                // before the path is removed, lpCopy holds just the path.
                string lpCopy = SortedItem;
                // Each step takes the leading non-space token and strips it plus the following
                // whitespace. The order of these steps must match the field order built above.
                lpCopy = Regex.Replace(lpCopy, @"(^\S*)(\s*)", ""); 
                lpCopy = Regex.Replace(lpCopy, @"(^\S*)(\s*)", ""); 
                Match checkedToken = divi.Match(lpCopy); lpCopy = Regex.Replace(lpCopy, @"(^\S*)(\s*)", ""); 
                Match titleToken1 = divi.Match(lpCopy); lpCopy = Regex.Replace(lpCopy, @"(^\S*)(\s*)", ""); 
                Match titleToken2 = divi.Match(lpCopy); lpCopy = Regex.Replace(lpCopy, @"(^\S*)(\s*)", ""); 
                Match titleToken3 = divi.Match(lpCopy); lpCopy = Regex.Replace(lpCopy, @"(^\S*)(\s*)", ""); 
                Match titleToken4 = divi.Match(lpCopy); lpCopy = Regex.Replace(lpCopy, @"(^\S*)(\s*)", ""); 
                // Tokens 3 to 7 are rebuilt as the title, with a wide gap after the first. The
                // item number is prefixed again when the caption is rewritten.
                Match titleToken5 = divi.Match(lpCopy); lpCopy = Regex.Replace(lpCopy, @"(^\S*)(\s*)", ""); string Title = titleToken1 + "                    " + titleToken2 + " " + titleToken3 + " " + titleToken4 + " " + titleToken5;

                // The group token is put back into the slot's combo box as text, not parsed.
                Match groupToken = divi.Match(lpCopy); lpCopy = Regex.Replace(lpCopy, @"(^\S*)(\s*)", ""); 
                // Substring(1) removes the "_" added when the record was built, and each double
                // quote becomes an ASCII space. Full-width spaces therefore come back as ASCII
                // spaces, and a double quote typed in the memo also comes back as a space.
                Match memoToken = divi.Match(lpCopy); string memoText = (memoToken + "").Substring(1); string memo = Regex.Replace(memoText, "\"", " "); lpCopy = Regex.Replace(lpCopy, @"(^\S*)(\s*)", "");

                // The controls written to belong to slot int1, not to the record's original item
                // number.
                string ListTextNameFix = LoadPresetList.Text + "____l_Text_l____" + int1; TextBox TexthboxFix = (TextBox)PictureWrap.FindName(ListTextNameFix);

                string PlistNameFix = LoadPresetList.Text + "____l_Pass_l____" + int1; TextBox PHboxFix = (TextBox)PictureWrap.FindName(PlistNameFix);
                string BeforeData = ""; string tittileNameFix = LoadPresetList.Text + "____l_Check_l____" + int1; CheckBox tittile_HBox = (CheckBox)PictureWrap.FindName(tittileNameFix);

                // A record whose remaining path equals this sentinel string is not written back.
                // It is counted in deletedCount, and the next kept record takes its slot.
                if (lpCopy != "DeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObject")
                {
                    string GListNameFix = LoadPresetList.Text + "____l_Gcombo_l____" + int1; ComboBox GListBox = (ComboBox)PictureWrap.FindName(GListNameFix);
                    // Group, memo and path are each assigned only when they differ from the slot's
                    // current value.
                    if (GListBox.Text != (groupToken + ""))
                    {
                        GListBox.Text = groupToken + "";
                    }

                    if (TexthboxFix.Text != (memo ?? ""))
                    {
                        TexthboxFix.Text = (memo ?? "");
                    }

                    // Caption, thumbnail, grid colour and background colours are refreshed only
                    // when the slot receives a different path. If an item stays in its slot, or
                    // two slots hold the same path, these are left as they were.
                    if (PHboxFix.Text != lpCopy)
                    {
                        pathChanged = true;
                        PHboxFix.Text = lpCopy;

                        // MetaChange.setMeta is given the new path and the preset name. Its string
                        // result is passed to AttcthThumnail for this slot's image control in
                        // "All" mode.
                        string temp = MetaChange.setMeta(lpCopy, LoadPresetList.Text); 
                        // SetGridColort_func receives this slot's grid name and the path just
                        // written to the box.
                        string GridListNameFix = LoadPresetList.Text + "____l_Grid_l____" + int1; string TestTemp3 = PHboxFix.Text; SetGridColort_func(ref GridListNameFix, ref TestTemp3);
                        string ListImageFix = LoadPresetList.Text + "____l_Image_l____" + int1; string modeSet = "All"; AttcthThumnail(ref temp, ref ListImageFix, ref modeSet);

                        // The title is renumbered with three-digit padding for the new slot, e.g.
                        // 5 → "005" and 42 → "042". The record builder strips leading digits from the
                        // title before storing, so the old number is not carried over.
                        string titleCheckName = LoadPresetList.Text + "____l_Check_l____" + int1; CheckBox titleCheck = (CheckBox)PictureWrap.FindName(titleCheckName); string Num_Item = null;
                        // Caption numbers use three-digit padding, unlike the four-digit sort
                        // field. From 100 upward the number is used as is, so 100 → "100" and 1234
                        // → "1234".
                        if ((1 <= int1) && (int1 < 10)) { Num_Item = "00" + int1; }
                        else if ((10 <= int1) && (int1 < 100)) { Num_Item = "0" + int1; }
                        else if ((100 <= int1)) { Num_Item = int1 + ""; }
                        string tempDynamyc = Num_Item + Title;
                        titleCheck.Content = tempDynamyc;

                        // tittile_HBox and titleCheck are found by the same name, so this reads
                        // the caption assigned just above. Its second-to-last token, taken as in
                        // the FabType key, picks the background colour for both boxes.
                        BeforeData = tittile_HBox.Content + "";
                        BeforeData = Regex.Replace(BeforeData, @"(\S*$)", "");
                        BeforeData = Regex.Replace(BeforeData, @"(\s*$)", "");
                        Match BeforeData2 = FabType.Match(BeforeData);

                        // Values 2 to 7 each map to one colour for the memo and path boxes, and
                        // any other value leaves both unchanged. Most branches first compare the
                        // path box brush's #AARRGGBB string and assign only when it differs.
                        if (BeforeData2 + "" == "6")
                        {
                            TexthboxFix.Background = Brushes.Pink;
                            PHboxFix.Background = Brushes.Pink;
                            if (PHboxFix.Background + "" != "#FFFFC0CB")
                            {
                                TexthboxFix.Background = Brushes.Pink;
                                PHboxFix.Background = Brushes.Pink;
                            }
                        }
                        else if (BeforeData2 + "" == "5")
                        {
                            if (PHboxFix.Background + "" != "#FFFFD6A6")
                            {
                                System.Drawing.Color temp1 = System.Drawing.ColorTranslator.FromHtml("#FFFFD6A6");
                                TexthboxFix.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp1.A, temp1.R, temp1.G, temp1.B));
                                PHboxFix.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp1.A, temp1.R, temp1.G, temp1.B));
                            }
                        }
                        else if (BeforeData2 + "" == "4")
                        {
                            if (PHboxFix.Background + "" != "#FFFFFFA4")
                            {
                                System.Drawing.Color temp1 = System.Drawing.ColorTranslator.FromHtml("#FFFFFFA4");
                                TexthboxFix.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp1.A, temp1.R, temp1.G, temp1.B));
                                PHboxFix.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp1.A, temp1.R, temp1.G, temp1.B));
                            }
                        }
                        else if (BeforeData2 + "" == "3")
                        {
                            if (PHboxFix.Background + "" != "#FFC3FFCB")
                            {
                                System.Drawing.Color temp1 = System.Drawing.ColorTranslator.FromHtml("#FFC3FFCB");
                                TexthboxFix.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp1.A, temp1.R, temp1.G, temp1.B));
                                PHboxFix.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp1.A, temp1.R, temp1.G, temp1.B));
                            }
                        }
                        else if (BeforeData2 + "" == "2")
                        {
                            if (PHboxFix.Background + "" != "#FFFFFFFF")
                            {
                                TexthboxFix.Background = Brushes.White;
                                PHboxFix.Background = Brushes.White;
                            }
                        }
                        else if (BeforeData2 + "" == "7") {
                            if (PHboxFix.Background + "" != "#FFC3D6FF")
                            {
                                System.Drawing.Color temp1 = System.Drawing.ColorTranslator.FromHtml("#FFC3D6FF");
                                TexthboxFix.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp1.A, temp1.R, temp1.G, temp1.B));
                                PHboxFix.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp1.A, temp1.R, temp1.G, temp1.B));
                            } 
                        }
                    }

                    // The current check state as text. It is compared with the stored token so
                    // that IsChecked is written only when the two differ.
                    string Tittle_Data_Gp = "";
                    if (tittile_HBox.IsChecked == true) { Tittle_Data_Gp = "True"; }
                    else if (tittile_HBox.IsChecked == false) { Tittle_Data_Gp = "False"; }
                    if (Tittle_Data_Gp != checkedToken + "")
                    {
                        if ((checkedToken + "") == "False") { tittile_HBox.IsChecked = false; }
                        else if ((checkedToken + "") == "True") { tittile_HBox.IsChecked = true; }
                    }

                    int1++;
                }
                else { deletedCount++; }
            }

            // Kept records fill the front slots, so the last deletedCount slots are left over.
            // DeleteItems gets mode "One" and the current count, then the count drops by one. For
            // example, 10 items with 2 dropped make calls with 10 and then 9, leaving 8 in the
            // count box.
            string Del_Mode = "One"; string del_target_Load = LoadPresetList.Text;
            while (deletedCount != 0)
            {
                DeleteItems(ref del_target_Load, ref itemCount, ref Del_Mode);
                itemCount--; deletedCount--; itemCountBox.Text = "" + itemCount;
            }

            // NOT_SAVE_PRESET is called only if some slot got a new path. Memo, group or
            // check-state changes alone do not trigger it.
            if (pathChanged)
            {
                NOT_SAVE_PRESET();
            }
        }

        /// <summary>
        /// Yes sorts ascending, No descending, and Cancel does nothing. LocalItemsSort_func
        /// receives both arguments by ref but never assigns them.
        /// </summary>
        private void Sort_AIUEO_Btn_Click(object sender, RoutedEventArgs e)//あいうえお順ソートボタン
        {
            string ExecSortMode; bool Reverse;
            ExecSortMode = "ABCDE"; Reverse = false;
            var result = System.Windows.MessageBox.Show("「はい」で昇順「いいえ」で降順 「キャンセル」でなにもしない", "あいうえお順にソート", MessageBoxButton.YesNoCancel);
            if (result == MessageBoxResult.Yes) { Reverse = false; LocalItemsSort_func(ref ExecSortMode, ref Reverse); }
            else if (result == MessageBoxResult.No) { Reverse = true; LocalItemsSort_func(ref ExecSortMode, ref Reverse); }
            else if (result == MessageBoxResult.Cancel) { }
        }

        /// <summary>
        /// Same prompt pattern, keyed on the file's last write time.
        /// </summary>
        private void Sort_Days_Btn_Click(object sender, RoutedEventArgs e)//アップデート順ソートボタン
        {
            string ExecSortMode; bool Reverse;
            ExecSortMode = "Days"; Reverse = false;
            var result = System.Windows.MessageBox.Show("「はい」で昇順「いいえ」で降順 「キャンセル」でなにもしない", "更新日時順にソート", MessageBoxButton.YesNoCancel);
            if (result == MessageBoxResult.Yes) { Reverse = false; LocalItemsSort_func(ref ExecSortMode, ref Reverse); }
            else if (result == MessageBoxResult.No) { Reverse = true; LocalItemsSort_func(ref ExecSortMode, ref Reverse); }
            else if (result == MessageBoxResult.Cancel) { }
        }

        /// <summary>
        /// Same prompt pattern, keyed on the file's creation time.
        /// </summary>
        private void Sort_CreateDays_Btn_Click(object sender, RoutedEventArgs e)//作成日時ソートボタン
        {
            string ExecSortMode; bool Reverse;
            ExecSortMode = "CreateDays"; Reverse = false;
            var result = System.Windows.MessageBox.Show("「はい」で昇順「いいえ」で降順 「キャンセル」でなにもしない", "作成日時順にソート", MessageBoxButton.YesNoCancel);
            if (result == MessageBoxResult.Yes) { Reverse = false; LocalItemsSort_func(ref ExecSortMode, ref Reverse); }
            else if (result == MessageBoxResult.No) { Reverse = true; LocalItemsSort_func(ref ExecSortMode, ref Reverse); }
            else if (result == MessageBoxResult.Cancel) { }
        }

        /// <summary>
        /// Same prompt pattern, keyed on the file extension.
        /// </summary>
        private void Sort_Type_Btn_Click(object sender, RoutedEventArgs e)//ファイルの種類ソートボタン
        {
            string ExecSortMode; bool Reverse;
            ExecSortMode = "FileType"; Reverse = false;
            var result = System.Windows.MessageBox.Show("「はい」で昇順「いいえ」で降順 「キャンセル」でなにもしない", "ファイルの種類別にソート", MessageBoxButton.YesNoCancel);
            if (result == MessageBoxResult.Yes) { Reverse = false; LocalItemsSort_func(ref ExecSortMode, ref Reverse); }
            else if (result == MessageBoxResult.No) { Reverse = true; LocalItemsSort_func(ref ExecSortMode, ref Reverse); }
            else if (result == MessageBoxResult.Cancel) { }
        }

        /// <summary>
        /// The flag is inverted here: Yes passes Reverse = true, which the FabType key mapping
        /// turns into highest value first. No puts the lowest value first.
        /// </summary>
        private void Sort_FabType_Btn_Click(object sender, RoutedEventArgs e)//好き度ソートボタン
        {
            string ExecSortMode; bool Reverse;
            ExecSortMode = "FabType"; Reverse = false;
            var result = System.Windows.MessageBox.Show("「はい」で高評価を前に「いいえ」で低評価を前に 「キャンセル」でなにもしない", "「好き」評価順に並び替え", MessageBoxButton.YesNoCancel);
            if (result == MessageBoxResult.Yes) { Reverse = true; LocalItemsSort_func(ref ExecSortMode, ref Reverse); }
            else if (result == MessageBoxResult.No) { Reverse = false; LocalItemsSort_func(ref ExecSortMode, ref Reverse); }
            else if (result == MessageBoxResult.Cancel) { }
        }

        /// <summary>
        /// Same prompt pattern, keyed on the third caption token.
        /// </summary>
        private void Sort_LPCreate_Btn_Click(object sender, RoutedEventArgs e)//LPアイテム順ソートボタン
        {
            string ExecSortMode; bool Reverse;
            ExecSortMode = "CreateLPitems"; Reverse = false;
            var result = System.Windows.MessageBox.Show("「はい」で昇順「いいえ」で降順 「キャンセル」でなにもしない", "LPアイテム作成日時順にソート", MessageBoxButton.YesNoCancel);
            if (result == MessageBoxResult.Yes) { Reverse = false; LocalItemsSort_func(ref ExecSortMode, ref Reverse); }
            else if (result == MessageBoxResult.No) { Reverse = true; LocalItemsSort_func(ref ExecSortMode, ref Reverse); }
            else if (result == MessageBoxResult.Cancel) { }
        }

        /// <summary>
        /// Runs without a prompt. GroupSort never reverses, so the order is always ascending by
        /// group number.
        /// </summary>
        private void GroupNumberSort_btn_Click(object sender, RoutedEventArgs e)
        {
            string ExecSortMode; bool Reverse;
            ExecSortMode = "GroupSort"; Reverse = false;
            LocalItemsSort_func(ref ExecSortMode, ref Reverse);
        }

        private void TempTestButton_Type2_Click(object sender, RoutedEventArgs e)
        {
            // Compares the search box background's string form with opaque white.
            if (InFolderItem_Search.Background + "" == "#FFFFFFFF")
            {
                System.Windows.MessageBox.Show("白だよ");
            }
        }

        private void TempTestButton_Click(object sender, RoutedEventArgs e)
        {
                    // The item count and the PLtext box are read from the preset's title stack,
                    // found by the same naming scheme as in the sort.
                    string MG_name = LoadPresetList.Text + "____l_GroupGrid_l____"; WrapPanel MGG_name = (WrapPanel)PictureWrap.FindName(MG_name);
                    string SS_Name = LoadPresetList.Text + "____l_TittleStack_l____"; StackPanel SSN_name = (StackPanel)MGG_name.FindName(SS_Name); 
                    string ListTab_PLtext_nameFix = LoadPresetList.Text + "____l_PLtext_l____"; TextBox ListTPLtext_HBox = (TextBox)SSN_name.FindName(ListTab_PLtext_nameFix);
                    string ListTab_PTtext_nameFix = LoadPresetList.Text + "____l_TPtext_l____"; TextBox ListTPTtext_HBox = (TextBox)SSN_name.FindName(ListTab_PTtext_nameFix); 
                        // int.Parse throws if the count box does not hold an integer. A count of 0
                        // runs no iterations.
                        int PLint = int.Parse(ListTPTtext_HBox.Text);
                        string PL_tar = ListTPLtext_HBox.Text;

                    for (int Num = 1; (PLint + 1) != Num; Num++)
                    {
                        string TittileOpt = "New";
                        string CheckName = LoadPresetList.Text + "____l_Check_l____" + Num; string PassName = LoadPresetList.Text + "____l_Pass_l____" + Num;
                        string GroupGrid_Target = MG_name;
                        // Called once per item, with that item's check and path control names, the
                        // group grid name and the option "New".
                        NewCreate_LpContentTextWrite_func(ref CheckName, ref PassName, ref GroupGrid_Target, ref TittileOpt);
                    }
                NOT_SAVE_PRESET();
        }

        private void TempTestButton_Type3_Click(object sender, RoutedEventArgs e)
        {
        }

        private void UnLoadExtensionSet_btn_Click(object sender, RoutedEventArgs e)
        {
            // The entry is added only if it has no whitespace, differs from the placeholder text,
            // and is not already in the list.
            string UnLoadExtensionSetData = UnLoadExtensionSet_txt.Text;

            // \s matches any whitespace anywhere in the text, including full-width spaces.
            if (Regex.IsMatch(UnLoadExtensionSetData, @"(\s)")) { System.Windows.MessageBox.Show("空白文字を含むものは登録できません"); }

            else if (UnLoadExtensionSetData == "この枠に除外拡張子を入力してください") { System.Windows.MessageBox.Show("そんな拡張子はありません"); }

            else
            {
                // The duplicate test is an exact, case-sensitive string comparison against every
                // entry.
                string[] LitsStr2 = UnLoadExtensionSet_List.Items.Cast<string>().ToArray();
                int LoadBanTestInt = 0; foreach (string itemP2 in LitsStr2)
                {
                    if (itemP2 == UnLoadExtensionSetData) { LoadBanTestInt++; }
                }

                if (LoadBanTestInt == 0)
                {
                    UnLoadExtensionSet_List.Items.Add(UnLoadExtensionSetData);
                    NOT_SAVE_PRESET();
                }
                else
                {
                    System.Windows.MessageBox.Show("もうすでにあります");
                }
            }

            // The preset's exclusion combo is rebuilt from the list on every click, even when the
            // input was rejected.
            string tabGroupGrid = LoadPresetList.Text + "____l_GroupGrid_l____"; WrapPanel tab_GropGrid = (WrapPanel)PictureWrap.FindName(tabGroupGrid);
            string gccombo = LoadPresetList.Text + "____l_DisSearchExt_l____"; ComboBox excludeExtCombo = (ComboBox)tab_GropGrid.FindName(gccombo);

            excludeExtCombo.Items.Clear(); string[] LitsStr = UnLoadExtensionSet_List.Items.Cast<string>().ToArray();
            foreach (string itemP in LitsStr)
            {
                excludeExtCombo.Items.Add(itemP);
            }
        }

        private void UnLoadExtensionSet_List_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int index = UnLoadExtensionSet_List.SelectedIndex;
            // Index -1 means nothing is selected, so there is nothing to remove.
            if (index == -1) return;

            var result = System.Windows.MessageBox.Show("除外要素  " + UnLoadExtensionSet_List.Items[index] + "  を削除しますか", "確認画面", MessageBoxButton.YesNo);

            if (result == MessageBoxResult.Yes) { UnLoadExtensionSet_List.Items.Remove(UnLoadExtensionSet_List.Items[index]); NOT_SAVE_PRESET(); }
            else if (result == MessageBoxResult.No) { }

            // The combo copy is rebuilt whether or not the removal was confirmed.
            string tabGroupGrid = LoadPresetList.Text + "____l_GroupGrid_l____"; WrapPanel tab_GropGrid = (WrapPanel)PictureWrap.FindName(tabGroupGrid);
            string gccombo = LoadPresetList.Text + "____l_DisSearchExt_l____"; ComboBox excludeExtCombo = (ComboBox)tab_GropGrid.FindName(gccombo);

            excludeExtCombo.Items.Clear(); string[] LitsStr = UnLoadExtensionSet_List.Items.Cast<string>().ToArray();
            foreach (string itemP in LitsStr)
            {
                excludeExtCombo.Items.Add(itemP);
            }
        }

        /// <summary>
        /// The mode boxes are tested in order (delete, re-edit, insert, up, down), and the first
        /// checked one wins. Entries have the form group, two spaces, comp value, two spaces, path.
        /// </summary>
        private void LoadingPassList_Combo_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Regex firstTokenRegex = new Regex(@"(^\S*)", RegexOptions.IgnoreCase); bool LoadPassEqualCheck = false;
            
            if (LoadingPassList_Combo.SelectedItems.Count == 0) return;
            object selectedItem = LoadingPassList_Combo.SelectedItems[0];
            // selectNum comes from IndexOf on the selected object and is used only by the up and
            // down moves. The other modes use SelectedIndex.
            int selectNum = LoadingPassList_Combo.Items.IndexOf(selectedItem);
            int ItemCountNum = LoadingPassList_Combo.Items.Count;

            if (Clicked_EditPath_TypeDelete.IsChecked == true)
            {
                int index = LoadingPassList_Combo.SelectedIndex;
                if (index == -1) return;

            var result = System.Windows.MessageBox.Show("除外要素  " + LoadingPassList_Combo.Items[index] + "  を削除しますか", "確認画面", MessageBoxButton.YesNo);

            // Only a confirmed delete sets LoadPassEqualCheck, so declining leaves the combo copy
            // untouched.
            if (result == MessageBoxResult.Yes) { LoadingPassList_Combo.Items.Remove(LoadingPassList_Combo.Items[index]); LoadPassEqualCheck = true;  NOT_SAVE_PRESET(); LoadingPassList_comboGL.IsDropDownOpen = true; }
            else if (result == MessageBoxResult.No) { }
            }
            else if (Clicked_EditPath_TypeReEdit.IsChecked == true)
            {
                int index = LoadingPassList_Combo.SelectedIndex;
                if (index == -1) return;

                string getTextWrite = LoadingPassList_Combo.Items[index] + "";
                // The first token goes into the group field and the second into the comp field.
                // What remains after the leading whitespace is the path, which may contain spaces.
                // This branch only fills the input fields and leaves the list unchanged.
                Match groupToken = firstTokenRegex.Match(getTextWrite ?? ""); getTextWrite = Regex.Replace(getTextWrite, @"(^\S*)", ""); getTextWrite = Regex.Replace(getTextWrite, @"(^\s*)", "");
                Match compToken = firstTokenRegex.Match(getTextWrite ?? ""); getTextWrite = Regex.Replace(getTextWrite, @"(^\S*)", ""); getTextWrite = Regex.Replace(getTextWrite, @"(^\s*)", "");

                AddFolderMode_GroupNum_combo.Text = groupToken + ""; AddFolderMode_0Comp.Text = compToken + ""; inputSearchPass_text.Text = getTextWrite; LoadPassEqualCheck = false;
            }
            else if (Clicked_EditPath_TypeInsert.IsChecked == true)
            {
                int index = LoadingPassList_Combo.SelectedIndex;
                if (index == -1) return;

                var result = System.Windows.MessageBox.Show(LoadingPassList_Combo.Items[index] + "  を新規設定に差し替えますか？", "確認画面", MessageBoxButton.YesNo);

                if (result == MessageBoxResult.Yes) {
                    LoadingPassList_Combo.Items.Remove(LoadingPassList_Combo.Items[index]);

                    string SearchPass = inputSearchPass_text.Text;
                    // Each test removes every double quote, not just the outer one, so a path
                    // typed with surrounding quotes loses both.
                    if (SearchPass.StartsWith("\"")) { SearchPass = SearchPass.Replace("\"", ""); } if (SearchPass.EndsWith("\"")) { SearchPass = SearchPass.Replace("\"", ""); }

                    // An empty group number defaults to "1", and that value is also written back
                    // into the group combo.
                    if (AddFolderMode_GroupNum_combo.Text == "")
                    {
                        AddFolderMode_GroupNum_combo.Text = "1";
                    }
                    string GCombo = AddFolderMode_GroupNum_combo.Text;
                    string Ccombo = AddFolderMode_0Comp.Text;
                    // Fields are joined with two spaces, which the re-edit branch splits again.
                    // The new entry is inserted at the removed entry's index, so it keeps that
                    // position.
                    string overall = GCombo + "  " + Ccombo + "  " + SearchPass;
                    LoadingPassList_Combo.Items.Insert(index, overall); LoadPassEqualCheck = true;  NOT_SAVE_PRESET(); LoadingPassList_comboGL.IsDropDownOpen = true;
                }
                else if (result == MessageBoxResult.No) { }
            }
            else if (Clicked_EditPath_TypeUp.IsChecked == true)
            {
                // The entry is inserted at selectNum-1, and the old copy, now at selectNum+1, is
                // removed. For example, [A,B,C] with B selected becomes [B,A,B,C], then [B,A,C],
                // and selection 0. The first entry cannot move up.
                if (selectNum > 0) { LoadingPassList_Combo.Items.Insert((selectNum - 1), selectedItem); LoadingPassList_Combo.Items.RemoveAt(selectNum + 1); LoadingPassList_Combo.SelectedIndex = (selectNum - 1); LoadPassEqualCheck = true; NOT_SAVE_PRESET(); LoadingPassList_comboGL.IsDropDownOpen = true; } else { return; }
            }
            else if (Clicked_EditPath_TypeDown.IsChecked == true)
            {
                // The last entry cannot move down. Otherwise the entry is inserted at selectNum+2
                // and removed at selectNum: [A,B,C] with B selected becomes [A,B,C,B], then
                // [A,C,B], and selection 2.
                if (selectNum == (ItemCountNum - 1)) { return; } 
                else { LoadingPassList_Combo.Items.Insert((selectNum + 2), selectedItem); LoadingPassList_Combo.Items.RemoveAt(selectNum); LoadingPassList_Combo.SelectedIndex = (selectNum + 1); LoadPassEqualCheck = true; NOT_SAVE_PRESET(); LoadingPassList_comboGL.IsDropDownOpen = true; }
            }
            else { System.Windows.MessageBox.Show("編集、差替え、削除チェックボックスのいずれかにチェックを入れてから実行してください"); }

            // After any change, the full list is copied into the preset's tFpassT combo. Re-edit
            // and declined dialogs leave that combo as it was.
            if (LoadPassEqualCheck) 
            {
                string MG_name = LoadPresetList.Text + "____l_GroupGrid_l____"; WrapPanel MGG_name = (WrapPanel)PictureWrap.FindName(MG_name);
                string MG_CmpName = LoadPresetList.Text + "____l_tFpassT_l____"; ComboBox MGG_cmpBox = (ComboBox)MGG_name.FindName(MG_CmpName);

                    MGG_cmpBox.Items.Clear(); string[] LitsStr = LoadingPassList_Combo.Items.Cast<string>().ToArray();
                    foreach (string itemP in LitsStr)
                    {
                        MGG_cmpBox.Items.Add(itemP);
                    } 
            }
             
        }
    }
}
