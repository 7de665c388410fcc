/*
 * Shows or hides the logo overlays, and saves the preset named in LoadPresetList to disk.
 * SaveLocalPreset finds that preset's controls by name, where each name is the preset name plus a
 * fixed suffix. It writes a main .txt file, @Thumbnail.txt, @Sort.txt, @Pass.txt and @TotalNum.txt
 * under MM\SamP\<preset> in the working directory, then copies a cover image to folder.jpg. Only
 * after all of that does it mark SavePresetBtn as saved and log a timestamped line through
 * GetTimeInput. NOT_SAVE_PRESET puts the button back into its unsaved look, so the button's text
 * and colour act as the shared saved/unsaved flag.
 */
using Microsoft.VisualBasic;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using File = System.IO.File;
using Path = System.IO.Path;

namespace Pix_Lunch
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
   
    public partial class MainWindow : Window
    {
        #region OSBackSide 機能
        /// <summary>
        /// Picks which overlay elements are visible from a fixed set of LogoType strings. The match
        /// is exact and case-sensitive. Any other value, null included, changes no visibility, but
        /// DoEvents is still called.
        /// </summary>
        public void LogoShow(ref string LogoType)
        {
            // "Index" shows the top and bottom text and hides ALLIndexText and OKANEHOSHII_Grid.
            if (LogoType == "Index") {
                Global_Canvas.Visibility = Visibility.Visible;
                ALLIndexText.Visibility = Visibility.Collapsed;
                TopText.Visibility = Visibility.Visible;
                BottomText_grid.Visibility = Visibility.Visible;
                OKANEHOSHII_Grid.Visibility = Visibility.Collapsed;
            }
            else if (LogoType == "ZyaMa") 
            {
                // "ZyaMa" shows only OKANEHOSHII_Grid inside the canvas.
                Global_Canvas.Visibility = Visibility.Visible;
                ALLIndexText.Visibility = Visibility.Collapsed;
                TopText.Visibility = Visibility.Collapsed;
                BottomText_grid.Visibility = Visibility.Collapsed;
                OKANEHOSHII_Grid.Visibility = Visibility.Visible;
            }
            else if (LogoType == "Text")
            {
                // "Text" shows only ALLIndexText inside the canvas.
                Global_Canvas.Visibility = Visibility.Visible;
                ALLIndexText.Visibility = Visibility.Visible;
                TopText.Visibility = Visibility.Collapsed;
                BottomText_grid.Visibility = Visibility.Collapsed;
                OKANEHOSHII_Grid.Visibility = Visibility.Collapsed;
            }
            else if (LogoType == "Text_plusZyaMa")
            {
                // "Text_plusZyaMa" shows ALLIndexText and OKANEHOSHII_Grid together.
                Global_Canvas.Visibility = Visibility.Visible;
                ALLIndexText.Visibility = Visibility.Visible;
                TopText.Visibility = Visibility.Collapsed;
                BottomText_grid.Visibility = Visibility.Collapsed;
                OKANEHOSHII_Grid.Visibility = Visibility.Visible;
            }
            else if (LogoType == "AllHide")
            {
                // "AllHide" collapses only the outer canvas. The inner elements keep their last
                // state, so they reappear as before once the canvas is shown again.
                Global_Canvas.Visibility = Visibility.Collapsed;
            }
            // Called after every branch, including the case where no branch matched.
            DoEvents();
        }

        /// <summary>
        /// Puts SavePresetBtn into the unsaved look. SaveLocalPreset sets it back to "Save 済" on
        /// DodgerBlue only when a save runs to the end.
        /// </summary>
        public void NOT_SAVE_PRESET()
        {
            SavePresetBtn.Content = "未 Save";
            SavePresetBtn.Background = Brushes.Crimson;
        }

        /// <summary>
        /// Every control is looked up by LoadPresetList.Text plus a suffix. The nested panels are
        /// searched through the group WrapPanel. If the group or any panel is not found, the next
        /// FindName call on it throws NullReferenceException, and no file has been touched yet.
        /// </summary>
        public void SaveLocalPreset()
        {
            string PresetName = LoadPresetList.Text;
            string MoveG1Group = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel MoveG1GroupNum = (WrapPanel)PictureWrap.FindName(MoveG1Group);

            string MoveListPass = LoadPresetList.Text + "____l_ListPass_l____";
            ListBox MoveListPassNum = (ListBox)PictureWrap.FindName(MoveListPass);

            string MoveListIndex = LoadPresetList.Text + "____l_ListIndex_l____";
            ListBox MoveListIndexNum = (ListBox)PictureWrap.FindName(MoveListIndex);

            string MoveListCheck = LoadPresetList.Text + "____l_ListCheck_l____";
            ListBox MoveListCheckNum = (ListBox)PictureWrap.FindName(MoveListCheck);

            string MoveSortStack = LoadPresetList.Text + "____l_SortStack_l____";
            StackPanel MoveSortStackNum = (StackPanel)MoveG1GroupNum.FindName(MoveSortStack);

            string MoveSortCombo = LoadPresetList.Text + "____l_SortCombo_l____";
            ComboBox MoveSortComboNum = (ComboBox)MoveSortStackNum.FindName(MoveSortCombo);

            //MoveTittle
            string MoveTittleStack = LoadPresetList.Text + "____l_TittleStack_l____";
            StackPanel MoveTittleStackNum = (StackPanel)MoveG1GroupNum.FindName(MoveTittleStack);

            //MoveTittle1行目
            string MovePLtext = LoadPresetList.Text + "____l_PLtext_l____";
            TextBox MovePLtextNum = (TextBox)MoveTittleStackNum.FindName(MovePLtext);

            string MoveIndtext = LoadPresetList.Text + "____l_Indtext_l____";
            TextBox MoveIndtextNum = (TextBox)MoveTittleStackNum.FindName(MoveIndtext);

            string MoveTPtext = LoadPresetList.Text + "____l_TPtext_l____";
            TextBox MoveTPtextNum = (TextBox)MoveTittleStackNum.FindName(MoveTPtext);

            string MoveGTPtext = LoadPresetList.Text + "____l_GTPtext_l____";
            TextBox MoveGTPtextNum = (TextBox)MoveTittleStackNum.FindName(MoveGTPtext);

            //MoveTittle2行目
            string MoveTittleSub = LoadPresetList.Text + "____l_TittleSub_l____";
            StackPanel MoveTittleSubNum = (StackPanel)MoveG1GroupNum.FindName(MoveTittleSub);

            string McTimeT = LoadPresetList.Text + "____l_cTimeT_l____";
            TextBox McTimeTNum = (TextBox)MoveTittleSubNum.FindName(McTimeT);

            string MsTimeT = LoadPresetList.Text + "____l_sTimeT_l____";
            TextBox MsTimeTNum = (TextBox)MoveTittleSubNum.FindName(MsTimeT);

            string MtCountT = LoadPresetList.Text + "____l_tCountT_l____";
            TextBox MtCountTNum = (TextBox)MoveTittleSubNum.FindName(MtCountT);

            string MtFpassT = LoadPresetList.Text + "____l_tFpassT_l____";
            ComboBox MtFpassTNum = (ComboBox)MoveTittleSubNum.FindName(MtFpassT);

            //MoveTag
            string MoveTagGroup = LoadPresetList.Text + "____l_TagGroup_l____";
            StackPanel MoveTagGroupNum = (StackPanel)MoveG1GroupNum.FindName(MoveTagGroup);

            string MoveLabelA = LoadPresetList.Text + "____l_labelAT_l____";
            ComboBox MoveLabelAT = (ComboBox)MoveTagGroupNum.FindName(MoveLabelA);

            string MoveLabelB = LoadPresetList.Text + "____l_labelBT_l____";
            ComboBox MoveLabelBT = (ComboBox)MoveTagGroupNum.FindName(MoveLabelB);

            string MoveLabelC = LoadPresetList.Text + "____l_labelCT_l____";
            ComboBox MoveLabelCT = (ComboBox)MoveTagGroupNum.FindName(MoveLabelC);

            string MoveLabelD = LoadPresetList.Text + "____l_labelDT_l____";
            ComboBox MoveLabelDT = (ComboBox)MoveTagGroupNum.FindName(MoveLabelD);

            string MoveLabelE = LoadPresetList.Text + "____l_labelET_l____";
            ComboBox MoveLabelET = (ComboBox)MoveTagGroupNum.FindName(MoveLabelE);

            string MoveLabelF = LoadPresetList.Text + "____l_labelFT_l____";
            ComboBox MoveLabelFT = (ComboBox)MoveTagGroupNum.FindName(MoveLabelF);

            //MoveTittle3行目
            string MoveTittleSubSub = LoadPresetList.Text + "____l_TittleSubSub_l____";
            StackPanel MoveTittleSubSubNum = (StackPanel)MoveG1GroupNum.FindName(MoveTittleSubSub);

            string MoveSearchTxt = LoadPresetList.Text + "____l_SearchTxt_l____";
            TextBox MoveSearchTxtNum = (TextBox)MoveTittleSubSubNum.FindName(MoveSearchTxt);

            string MoveDisSearchExt = LoadPresetList.Text + "____l_DisSearchExt_l____";
            ComboBox MoveDisSearchExtNum = (ComboBox)MoveTittleSubSubNum.FindName(MoveDisSearchExt);

            string MoveLocalSoftSet = LoadPresetList.Text + "____l_LocalSoftSet_l____";
            ComboBox MoveLocalSoftSetNum = (ComboBox)MoveTittleSubSubNum.FindName(MoveLocalSoftSet);

            string MoveDeepFolder = LoadPresetList.Text + "____l_DeepFolder_l____";
            TextBox MoveDeepFolderNum = (TextBox)MoveTittleSubSubNum.FindName(MoveDeepFolder);

            string MoveTrimPicture = LoadPresetList.Text + "____l_TrimPicture_l____";
            TextBox MoveTrimPictureNum = (TextBox)MoveTittleSubSubNum.FindName(MoveTrimPicture);

            // This is a text comparison, so only the exact string "0" blocks the save. A
            // non-numeric count is caught later by int.Parse.
            if (MoveTPtextNum.Text == "0")
            {
                MessageBox.Show("システム上LPアイテムが0個の状態では保存できません");
            }
            else
            {
                //_________________________プリセット名の保存動作_______________________

                string oTarget = "PlayLogIndex_List";

                // The save is logged at the end, only after every file below has been written.
                string oIndexText = "プリセット名[  " + PresetName + "  ]の保存が完了しました";

                //------保存---------

                // 保存場所

                string SavePath = Environment.CurrentDirectory;

                // The preset folder must already exist, because StreamWriter creates files but not
                // directories. For example, preset "abc" saves under <working dir>\MM\SamP\abc\.
                string FolderPath = SavePath + @"\MM\SamP\" + LoadPresetList.Text + @"\";
                // 保存する内容

                //-------------------------　txt　---------------------------

                string FilePath = LoadPresetList.Text + ".txt";
                // The parsed value is not used. The parse throws on a non-numeric count before the
                // .txt file is emptied, so the stored preset stays as it was.
                int MtCountTNumI = int.Parse(MtCountTNum.Text);//文字列＞整数
                // Opening with append set to false and writing nothing empties the file. The
                // writer opened next, in append mode, then starts from an empty file. The other
                // files below are reset the same way.
                StreamWriter eza = new StreamWriter(FolderPath + FilePath, false, System.Text.Encoding.GetEncoding("shift_jis"));
                eza.Write("");
                eza.Close();

                using (StreamWriter TestText = new StreamWriter(FolderPath + FilePath, true, System.Text.Encoding.GetEncoding("shift_jis")))
                {
                    // The line order here is the file format: PL, Ind, TP, GTP, cTime, sTime,
                    // tCount, tFold, search text, then the layout/extension line.
                    TestText.WriteLine(MovePLtextNum.Text);
                    string MoveIndtextNum2= MoveIndtextNum.Text;
                    // Environment.NewLine is used as a regex pattern, so each line break in the
                    // index text becomes "@@@". That keeps the field on one line, for example
                    // "a\r\nb" is written as "a@@@b".
                    MoveIndtextNum2 =  Regex.Replace(MoveIndtextNum2, Environment.NewLine, "@@@");
                    TestText.WriteLine(MoveIndtextNum2);
                    TestText.WriteLine(MoveTPtextNum.Text);
                    TestText.WriteLine(MoveGTPtextNum.Text);
                    TestText.WriteLine(McTimeTNum.Text);
                    TestText.WriteLine(MsTimeTNum.Text);
                    TestText.WriteLine(MtCountTNum.Text);
                    TestText.WriteLine(((TextBox)MoveTittleSubNum.FindName(LoadPresetList.Text + "____l_tFoldT_l____")).Text);
                    TestText.WriteLine(MoveSearchTxtNum.Text);
                
                
                    // Items.Cast<string> throws if any item in the combo is not a string.
                    string[] AA = MoveDisSearchExtNum.Items.Cast<string>().ToArray();//文字列＞string配列
                
                    string BB = "";

                    foreach (string D in AA)
                    {
                        // Each extension gets two leading spaces. For example, items ".jpg" and
                        // ".png" give "  .jpg  .png".
                        BB += "  "+D;
                    }

                    string CC = "";

                    // The stored layout word is the opposite of the button's current caption. A
                    // caption that matches neither word leaves CC empty.
                    if (Convert.ToString(Thumb_OnlyOrAll_ChangeLayout.Content) == "標準レイアウト")
                    {
                        CC = "  サムネのみ表示";
                    }
                    else if (Convert.ToString(Thumb_OnlyOrAll_ChangeLayout.Content) == "サムネのみ表示")
                    {
                        CC = "  標準レイアウト";
                    }

                    // A null IsChecked adds neither word.
                    if (ExtensionOnlyOrFile_Check.IsChecked == true)
                    {
                        CC += "  名前も含む";
                    }
                    else if (ExtensionOnlyOrFile_Check.IsChecked == false)
                    {
                        CC += "  拡張子のみ";
                    }

                    // Layout, extension mode and extension list share one line. For example: "
                    // サムネのみ表示  名前も含む  .jpg  .png".
                    TestText.WriteLine(CC + BB);

                    string[] GG = MoveLocalSoftSetNum.Items.Cast<string>().ToArray();//文字列＞string配列
                    // One line per item, so the number of lines here follows the item count.
                    // Everything written after this point has no fixed line position in the file.
                    foreach (string LL in GG)
                    {
                        TestText.WriteLine(LL);
                    }


                    TestText.WriteLine(MoveDeepFolderNum.Text);
                    TestText.WriteLine(MoveTrimPictureNum.Text);


                    // The six tag combos are written in order A to F here, and again in
                    // @Thumbnail.txt.
                    TestText.WriteLine(MoveLabelAT.Text);
                    TestText.WriteLine(MoveLabelBT.Text);
                    TestText.WriteLine(MoveLabelCT.Text);
                    TestText.WriteLine(MoveLabelDT.Text);
                    TestText.WriteLine(MoveLabelET.Text);
                    TestText.WriteLine(MoveLabelFT.Text);

                    int ItemsLeft = int.Parse(MoveTPtextNum.Text);//文字列＞整数
                    int ItemNum = 1;

                    // Writes four lines per entry, plus the checkbox line, for entries numbered 1 to
                    // the value in the TP box. Each control name ends in that 1-based number. A
                    // missing number makes FindName return null, and the save stops partway; the
                    // using block still closes the .txt writer.
                    while (0 < ItemsLeft)
                    {
                        // The group panel is looked up again for each entry before its four
                        // controls are searched by their 1-based number.
                        MoveG1GroupNum = (WrapPanel)PictureWrap.FindName(MoveG1Group);
                        TextBox MyTextbox1 = (TextBox)MoveG1GroupNum.FindName(PresetName + "____l_Pass_l____" + ItemNum);
                        TestText.WriteLine(MyTextbox1.Text);

                        TextBox MyTextbox2 = (TextBox)MoveG1GroupNum.FindName(PresetName + "____l_Text_l____" + ItemNum);
                        TestText.WriteLine(MyTextbox2.Text);

                        ComboBox MyCombo1 = (ComboBox)MoveG1GroupNum.FindName(PresetName + "____l_Gcombo_l____" + ItemNum);
                        TestText.WriteLine(MyCombo1.Text);
                        CheckBox MyCheck1 = (CheckBox)MoveG1GroupNum.FindName(PresetName + "____l_Check_l____" + ItemNum);

                        // Removes the first run of non-space characters and the whitespace after
                        // it. ^ is not multiline, so at most one match is removed. For example, "3
                        // My title" becomes "My title", and "abc" becomes "".
                        string MyCheck1S = System.Text.RegularExpressions.Regex.Replace(Convert.ToString(MyCheck1.Content), @"(^\S*)(\s*)", "");

                        // The bool? prints as True or False (empty when null), followed by twenty
                        // spaces and the trimmed caption.
                        TestText.WriteLine(MyCheck1.IsChecked + "                    " + MyCheck1S);
                        ItemNum++;
                        ItemsLeft--;
                    }
                
                }
                //サムネと並べ替えコンボと合計Numファイル生成


                //-------------------------　Sort　---------------------------
                string CCC = LoadPresetList.Text;
                // @Thumbnail.txt holds the tag labels A to F, the sTime text and the incremented
                // counter, one per line.
                string ThumbnailTxtPath = SavePath + @"\MM\SamP\" + CCC + @"\@Thumbnail.txt";
                StreamWriter eza2 = new StreamWriter(ThumbnailTxtPath, false, System.Text.Encoding.GetEncoding("shift_jis"));
                eza2.Write("");
                eza2.Close();

                // This writer and the ones after it are closed by hand, not by using blocks. An
                // exception before Close leaves the file open.
                StreamWriter TestText2 = new StreamWriter(ThumbnailTxtPath, true, System.Text.Encoding.GetEncoding("shift_jis"));

                TestText2.WriteLine(MoveLabelAT.Text);
                TestText2.WriteLine(MoveLabelBT.Text);
                TestText2.WriteLine(MoveLabelCT.Text);
                TestText2.WriteLine(MoveLabelDT.Text);
                TestText2.WriteLine(MoveLabelET.Text);
                TestText2.WriteLine(MoveLabelFT.Text);
                TestText2.WriteLine(MsTimeTNum.Text);
                int SavedCount = int.Parse(MtCountTNum.Text);//文字列＞整数
                // The stored counter is the current count plus one. For example, a count of 7 is
                // stored as 8. The count was already parsed before the main .txt file was written.
                TestText2.WriteLine(SavedCount+1);
                TestText2.Close();


                // @Sort.txt is created if it is missing, then emptied and refilled with the sort
                // combo's items, one per line.
                string SortTxtPath = SavePath + @"\MM\SamP\" + CCC + @"\@Sort.txt";
                if (File.Exists(SortTxtPath))
                {
                    //ファイル（フォルダ）が存在する時
                }
                else
                {
                    //ファイル（フォルダ）が存在しない時
                    FileStream fs3 = File.Create(SortTxtPath);
                    fs3.Close();
                }

                StreamWriter eza3 = new StreamWriter(SortTxtPath, false, System.Text.Encoding.GetEncoding("shift_jis"));
                eza3.Write("");
                eza3.Close();

                StreamWriter sss4 = new StreamWriter(SortTxtPath, true, System.Text.Encoding.GetEncoding("shift_jis"));
                string[] YYYYY = MoveSortComboNum.Items.Cast<string>().ToArray();

                foreach (string TTT in YYYYY)
                {
                    sss4.WriteLine(TTT);
                }
                sss4.Close();


                //-------------------------　Move　---------------------------
                string ZYA = @"\MM\SamP\" + CCC + @"\@Pass.txt";
                // @Pass.txt is built from the items of the tFpassT combo, one per line, using the
                // same create, empty and append steps.
                string Self = Environment.CurrentDirectory + ZYA;

                if (File.Exists(Self))
                {
                    //ファイル（フォルダ）が存在する時
                }
                else
                {
                    //ファイル（フォルダ）が存在しない時
                    FileStream fs = File.Create(Self);
                    fs.Close();
                }

                StreamWriter JL = new StreamWriter(Self, false, System.Text.Encoding.GetEncoding("shift_jis"));
                JL.Write("");
                JL.Close();

                StreamWriter JL2 = new StreamWriter(Self, true, System.Text.Encoding.GetEncoding("shift_jis"));
                string[] xcvb = MtFpassTNum.Items.Cast<string>().ToArray();

                foreach (string bbb in xcvb)
                {
                    JL2.WriteLine(bbb);
                }
                JL2.Close();

                //-------------------------　TotalNum　---------------------------
                string ZABB = Environment.CurrentDirectory + @"\MM\SamP\" + CCC + @"\@TotalNum.txt";


                // Only the first two lines of @TotalNum.txt are kept. Any further lines are read
                // and dropped.
                string line;
                string mae = "";
                string ushiro = "";

                // The old content is read before the file is rewritten, so the second line can be
                // carried over.
                StreamReader sr = new StreamReader(ZABB, System.Text.Encoding.GetEncoding("shift_jis"));
                int num = 1;
                while ((line = sr.ReadLine()) != null)
                {
                    if (num == 1)
                    {
                        mae = line;
                    }
                    else if (num == 2)
                    {
                        // If the file has fewer than two lines, ushiro stays "" and an empty
                        // second line is written back.
                        ushiro = line;
                    }
                    num++;
                }
                sr.Close();


                string ZABCD = Environment.CurrentDirectory + @"\MM\SamP\" + CCC + @"\@TotalNum.txt";
                if (File.Exists(ZABCD))
                {
                    //ファイル（フォルダ）が存在する時
                }
                else
                {
                    //ファイル（フォルダ）が存在しない時
                    FileStream fsob = File.Create(ZABCD);
                    fsob.Close();
                }

                StreamWriter JL2b = new StreamWriter(ZABCD, false, System.Text.Encoding.GetEncoding("shift_jis"));
                JL2b.Write("");
                JL2b.Close();

                StreamWriter JL2bb = new StreamWriter(ZABCD, true, System.Text.Encoding.GetEncoding("shift_jis"));
                // The first line becomes the current TP count and the second keeps its old value.
                // For example, "5" and "12" with a TP of 6 become "6" and "12".
                JL2bb.WriteLine(MoveTPtextNum.Text);
                JL2bb.WriteLine(ushiro);
                JL2bb.Close();

                /* ------------------ ここからjpgファイル生成 ------------------ */

                var FirstPassBox = (TextBox)MoveG1GroupNum.FindName(PresetName + "____l_Pass_l____" + "1");
                // The cover name comes from the text of entry 1's Pass box, passed through
                // MetaChange_Lt.setMeta.
                string CoverMetaName= MetaChange_Lt.setMeta(FirstPassBox.Text);
                
                // The cover is looked for as <name>.jpg inside the preset folder, and the copy
                // overwrites folder.jpg.
                string CoverSource = SavePath + @"\MM\SamP\" + LoadPresetList.Text + @"\"+ CoverMetaName + ".jpg";

                try
                {
                    // Any exception from this copy, such as a missing source file, falls back to
                    // NotFound.jpg.
                    File.Copy(CoverSource, FolderPath + "folder.jpg", true);
                }
                catch (Exception)
                {
                    CoverSource = SavePath + @"\@SystemIcon\NotFound.jpg";//サムネファイル探しに行ったが結局見つからなかったときのnotfoundを呼ぶ。
                    // This copy is not guarded. If it fails, the exception leaves the method
                    // before the button is marked saved and before the log line is written.
                    File.Copy(CoverSource, FolderPath + "folder.jpg", true);
                }

                // Marks the preset as saved only after all files and folder.jpg have been written.
                SavePresetBtn.Content = "Save 済";
                SavePresetBtn.Background = Brushes.DodgerBlue;
                // Logs the completion message with a timestamp into the element named
                // PlayLogIndex_List.
                GetTimeInput(ref oTarget, ref oIndexText);

            }
        }

        private void SavePresetBtn_Click(object sender, RoutedEventArgs e)
        {
            // The button click runs the full save with the preset currently selected in
            // LoadPresetList.
            SaveLocalPreset();
        }
        /// <summary>
        /// Writes the current local time into the element named by oTarget. Neither ref argument is
        /// changed.
        /// </summary>
        private void GetTimeInput(ref string oTarget, ref string oIndexText)
        {
            #region Number
            //処理
            DateTime NowTime = DateTime.Now;
            int year = NowTime.Year;
            int month = NowTime.Month;
            int day = NowTime.Day;
            int hour = NowTime.Hour;
            int minute = NowTime.Minute;

            // The numbers are not zero-padded. For example, 9:05 appears as "9時5分".
            string A = year + "年" + month + "月" + day + "日" + hour + "時" + minute + "分";

            try
            {
                // If the named element is not a TextBox, this cast throws and the catch handles it
                // as a ListBox. If nothing is found, the cast gives null and the Text assignment
                // throws into the same catch.
                TextBox StampTextBox = (TextBox)PictureWrap.FindName(oTarget);
                StampTextBox.Text = A;
            }
            catch (Exception)
            {
                // This cast is not in a try block. If the name matches neither a TextBox nor a
                // ListBox, the exception goes up to the caller.
                ListBox LogListBox = (ListBox)PictureWrap.FindName(oTarget);
                // The new entry is inserted at index 0, so the list shows the newest entries
                // first, each prefixed with the bracketed time.
                LogListBox.Items.Insert(0, "[ " + A + " ]   " + oIndexText);
            }
            #endregion
        }
        #endregion
    }
}
