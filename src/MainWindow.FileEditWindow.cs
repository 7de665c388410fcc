/*
 * Builds a Window1 dialog, sets it up for one of four edit modes and shows it. The mode is the
 * exact text held in TempStoreText_A. Each mode branch sets which panels are visible, the button
 * captions and colours, and the message list. The rename branch preloads the first marked item's
 * name. The 空フォルダ作成 branch reads the favourite level and LP date from the clicked tile's checkbox
 * label and fills the time boxes from the clock. The method then finds the active preset's
 * controls, runs AutoNumbering_Func over the marked list and checks whether the clicked tile is
 * marked. A second check of the same mode decides whether the window is shown.
 */
using System;
using System.Deployment.Application;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Pix_Lunch
{
    public partial class MainWindow : Window
    {


        /// <summary>
        /// EditName is only read, and only by the 空フォルダ作成 branch, which puts it into the dialog's
        /// first text box. The clicked tile is taken from InText__p, which Image_RightClick fills
        /// with the right-clicked image's control name, so that handler has to run first.
        /// </summary>
        public void createNewWindow_FileEdit_Func(ref string EditName)
        {


            // The window is built before the mode is known. If TempStoreText_A holds text that
            // matches none of the four modes, no branch sets it up and no final branch shows it.
            Window1 win = new Window1();

            // This is the number of marked entries in EditLocalFile_List, used only in the label
            // text. For example, 3 marked tiles make the label start with "3 ".
            int EditAllCount = EditLocalFile_List.Items.Count;

            // Both if-chains compare against this one snapshot of the mode text. Setup and showing
            // therefore always follow the same mode.
            string TempText = TempStoreText_A.Text;



            // This panel stays collapsed in every mode, taking no room, so no branch below has to turn it off.
            win.FinalYesNo_Stack.Visibility = System.Windows.Visibility.Collapsed;


            // The modes are matched by exact string equality. A leading space or a different
            // character width would select no mode.
            if (TempText == "コピー＆移動")
            {
                win.RenameStackPanel.Visibility = System.Windows.Visibility.Hidden;
                win.GroupStacks.Visibility = System.Windows.Visibility.Visible;
                win.Cancel_Btn.Visibility = System.Windows.Visibility.Visible;
                win.IndexMessageListBox.Visibility = System.Windows.Visibility.Visible;


                win.Warning_Stack.Visibility = System.Windows.Visibility.Hidden;
                win.FavSetup_Stack.Visibility = System.Windows.Visibility.Hidden;
                win.LPdaysChange_Stack.Visibility = System.Windows.Visibility.Hidden;
                win.RenameBtn_Stack.Visibility = System.Windows.Visibility.Hidden;
                win.SingleItemEdit_Stack.Visibility = System.Windows.Visibility.Hidden;
                win.RenameButtonGroup.Visibility = System.Windows.Visibility.Hidden;

                // In this mode the Yes button means copy and the No button means move. The No
                // button gets neutral colours because the other modes recolour it.
                win.YesBtn_Sub.Content = "コピー";
                win.NoBtn_Sub.Content = "移動";
                win.NoBtn_Sub.Foreground = Brushes.Black;
                win.NoBtn_Sub.Background = Brushes.Gainsboro;
                win.Indexlabel.Content = EditAllCount + " 個のファイルをこのフォルダに「コピー」or「移動」します";
                win.IndexMessageListBox.Background = Brushes.White;
                win.IndexMessageListBox.Foreground = Brushes.Black;

                win.IndexMessageListBox.Items.Clear();
                win.IndexMessageListBox.Items.Add("いま指定したフォルダに赤チェックアイテムを移動またはコピーします");
                win.IndexMessageListBox.Items.Add("「移動」を実行した場合は赤チェックアイテムは登録除外されます");
            }
            else if (TempText == "登録除外＆削除")
            {               
                win.RenameStackPanel.Visibility = System.Windows.Visibility.Hidden;
                win.GroupStacks.Visibility = System.Windows.Visibility.Visible;
                win.Cancel_Btn.Visibility = System.Windows.Visibility.Visible;
                win.IndexMessageListBox.Visibility = System.Windows.Visibility.Visible;

                win.Warning_Stack.Visibility = System.Windows.Visibility.Hidden;
                win.RenameBtn_Stack.Visibility = System.Windows.Visibility.Hidden;
                win.SingleItemEdit_Stack.Visibility = System.Windows.Visibility.Hidden;
                win.RenameButtonGroup.Visibility = System.Windows.Visibility.Hidden;

                win.FavSetup_Stack.Visibility = System.Windows.Visibility.Hidden;
                win.LPdaysChange_Stack.Visibility = System.Windows.Visibility.Hidden;

                // In this mode the Yes button means exclude from the list and the No button means
                // delete. The red text on yellow sets the No option apart from the first.
                win.YesBtn_Sub.Content = "登録除外";
                win.NoBtn_Sub.Content = "削除";
                win.NoBtn_Sub.Foreground = Brushes.Red;
                win.NoBtn_Sub.Background = Brushes.Yellow;
                win.Indexlabel.Content = EditAllCount + " 個のファイルをこのフォルダに「登録除外」or「削除」します";

                win.IndexMessageListBox.Items.Clear();
                win.IndexMessageListBox.Items.Add(" 「除外」はこのソフト上の枠を削除するだけで元ファイルには影響ありません、逆に「削除」はファイル込みで削除します");
                win.IndexMessageListBox.Items.Add(" 特にネットワークパスのファイルはゴミ箱に移動されることなく完全に削除され、元に戻すことが出来ないので要注意！");
                // A red message list with white text is used only in this mode.
                win.IndexMessageListBox.Background = Brushes.Red;
                win.IndexMessageListBox.Foreground = Brushes.White;
            }
            else if (TempText == "リネーム")
            {
               
                // Rename shows the rename panel with both its label and text box. It hides the
                // Cancel button and the group stack that the two list modes use.
                win.RenameStackPanel.Visibility = System.Windows.Visibility.Visible;
                win.Cancel_Btn.Visibility = System.Windows.Visibility.Hidden;                              
                win.Warning_Stack.Visibility = System.Windows.Visibility.Hidden;
                win.FavSetup_Stack.Visibility = System.Windows.Visibility.Hidden;
                win.LPdaysChange_Stack.Visibility = System.Windows.Visibility.Hidden;

                win.RenameLabel_B.Visibility = System.Windows.Visibility.Visible;
                win.RenameTextBox_B.Visibility = System.Windows.Visibility.Visible;
                win.RenameButtonGroup.Visibility = System.Windows.Visibility.Visible;
                win.RenameBtn_Stack.Visibility = System.Windows.Visibility.Hidden;
                win.SingleItemEdit_Stack.Visibility = System.Windows.Visibility.Hidden;

                win.NoBtn_Sub.Foreground = Brushes.Black;
                win.NoBtn_Sub.Background = Brushes.Gainsboro;

                win.GroupStacks.Visibility = System.Windows.Visibility.Hidden;
                win.IndexMessageListBox.Visibility = System.Windows.Visibility.Visible;
                win.IndexMessageListBox.Background = Brushes.PaleGreen;
                win.IndexMessageListBox.Foreground = Brushes.Black;

                win.IndexMessageListBox.Items.Clear();
                win.IndexMessageListBox.Items.Add("赤選択したファイルの名前を変更します");
                win.IndexMessageListBox.Items.Add("フォルダのリネーム出来ません、ファイルのみの対応です");

                // The marked entries are control names in PictureWrap. Each one is looked up as a
                // TextBox, and its Text is treated as a file path. The loop acts only on the first
                // entry, so with several marked items only the first name is preloaded. For
                // example, a path ending in photo.jpg puts "photo" in RenameTextBox_A. With an
                // empty list the text box keeps its default.
                string[] Temparry__Get = EditLocalFile_List.Items.Cast<string>().ToArray();

                int loop = 1;
                foreach (string StrData in Temparry__Get)
                {
                    if(loop == 1)
                    {
                        TextBox temptext_get = (System.Windows.Controls.TextBox)PictureWrap.FindName(StrData);
                        string FileNameWOext = System.IO.Path.GetFileNameWithoutExtension(temptext_get.Text);
                        win.RenameTextBox_A.Text = FileNameWOext;
                        loop++;

                    }
                }

                win.Indexlabel.Content = "ファイル用リネームプログラムです";

            }
            else if (TempText == "空フォルダ作成")
            {
               

                // This branch reuses the rename panel but hides its second label and text box. It
                // also shows the single-item and favourite/date stacks, so the dialog works as a
                // one-item edit menu.
                win.RenameStackPanel.Visibility = System.Windows.Visibility.Visible;

                win.RenameLabel_B.Visibility = System.Windows.Visibility.Hidden;
                win.RenameTextBox_B.Visibility = System.Windows.Visibility.Hidden;

                win.Warning_Stack.Visibility = System.Windows.Visibility.Hidden;
                win.RenameButtonGroup.Visibility = System.Windows.Visibility.Hidden;
                win.SingleItemEdit_Stack.Visibility = System.Windows.Visibility.Visible;

                win.RenameTextBox_A.Text = EditName;

                win.FavSetup_Stack.Visibility = System.Windows.Visibility.Visible;
                win.LPdaysChange_Stack.Visibility = System.Windows.Visibility.Visible;
                win.Indexlabel.Content = "１アイテム編集メニュー";
                win.IndexMessageListBox.Visibility = System.Windows.Visibility.Visible;

                win.IndexMessageListBox.Background = Brushes.Black;
                win.IndexMessageListBox.Foreground = Brushes.White;

                win.IndexMessageListBox.Items.Clear();               
                win.IndexMessageListBox.Items.Add("                  ↑↑↑上段はLPアイテムに評価を付けたりLP作成日時を変更したりするメニューです↑↑↑");
                win.IndexMessageListBox.Items.Add("どちらもLPアイテムの「Sort」や「検索」の時に使用します");

                win.IndexMessageListBox.Items.Add("");
                win.IndexMessageListBox.Items.Add("              ↓↓↓下段はファイル名を変更したり、空フォルダや空テキストファイルを作成するメニューです↓↓↓");
                win.IndexMessageListBox.Items.Add("「名前の変更」   はファイル名を変更します  ※フォルダ名も変更できます");
                win.IndexMessageListBox.Items.Add("「同じ階層に空フォルダ作成」 は  このLPアイテム登録パスと同階層に空フォルダを作成＆LPアイテム登録します");
                win.IndexMessageListBox.Items.Add("「同じ階層に空txtファイル作成」 は このLPアイテム登録パスと同階層に空テキストファイルを作成＆LPアイテム登録します");
                win.IndexMessageListBox.Items.Add("     ※いずれの処理も[メイン]→[テキスト枠]に変更or作成したい名前を入力した上で実行ボタンをクリックしてください");
                win.IndexMessageListBox.Items.Add("         その入力名がリネーム名になり空フォルダ名になり空テキストファイル名になります");


                win.NoBtn_Sub.Foreground = Brushes.Black;
                win.NoBtn_Sub.Background = Brushes.Gainsboro;

                win.GroupStacks.Visibility = System.Windows.Visibility.Hidden;

                // r0 captures the trailing run of non-space characters, which may be empty. It is
                // used twice below to pick the token at the end of the label after each peel.
                Regex r0 = new Regex(@"(\S*$)", RegexOptions.IgnoreCase);

                // Each tile's controls share one name and differ only in the marker segment.
                // Swapping the Image marker for the Check marker turns the clicked image's name
                // into its checkbox's name. The lookup expects that checkbox to exist, because its
                // Content is read next.
                string checkBoxName = System.Text.RegularExpressions.Regex.Replace(InText__p.Text, "____l_Image_l____", "____l_Check_l____");
                System.Windows.Controls.CheckBox Check_get_Target = (System.Windows.Controls.CheckBox)PictureWrap.FindName(checkBoxName);
                String Indexname_0 = Check_get_Target.Content + "";
                // The label is read from the end backwards: the last token and its trailing space
                // are dropped, then favLevelMatch takes the token before it. For a label ending
                // "... 2023/01/02 5 000", favLevelMatch is "5".
                Indexname_0 = System.Text.RegularExpressions.Regex.Replace(Indexname_0, @"(\S*$)", "");
                Indexname_0 = System.Text.RegularExpressions.Regex.Replace(Indexname_0, @"(\s*$)", "");
                System.Text.RegularExpressions.Match favLevelMatch = r0.Match(Indexname_0);
               
                // The same peel is repeated, so lpDateMatch is the token before favLevelMatch, and it
                // is shown as the current LP creation data.
                Indexname_0 = System.Text.RegularExpressions.Regex.Replace(Indexname_0, @"(\S*$)", "");
                Indexname_0 = System.Text.RegularExpressions.Regex.Replace(Indexname_0, @"(\s*$)", "");
                System.Text.RegularExpressions.Match lpDateMatch = r0.Match(Indexname_0);

                win.NowLPcreatedata_Txt.Text = lpDateMatch + "";

                // Only tokens "2" to "7" tick a favourite box. Any other value, such as "1" or a
                // non-digit token, leaves every level unchecked.
                if(favLevelMatch + "" == "6")
                {
                    win.FavCheck_Lv6.IsChecked = true;
                }
                else if (favLevelMatch + "" == "5")
                {
                    win.FavCheck_Lv5.IsChecked = true;
                }
                else if (favLevelMatch + "" == "4")
                {
                    win.FavCheck_Lv4.IsChecked = true;
                }
                else if (favLevelMatch + "" == "3")
                {
                    win.FavCheck_Lv3.IsChecked = true;
                }
                else if (favLevelMatch + "" == "2")
                {
                    win.FavCheck_Lv2.IsChecked = true;
                }
                else if (favLevelMatch + "" == "7")
                {
                    win.FavCheck_Lv7.IsChecked = true;
                }

                // This pattern matches the digits at the start of the string, possibly none. Each
                // field below takes that leading number, and the Replace before it cuts the string
                // down to the next number.
                Regex leadingDigits = new Regex(@"(^\d*)", RegexOptions.IgnoreCase);

                // DateTime is turned into a string with the current culture's default format. So
                // which box gets which part depends on the culture's order. For a culture that
                // prints Y/M/D h:m:s, the six boxes receive year, month, day, hour, minute and
                // second in turn.
                DateTime dt = DateTime.Now;
                String dts = dt + "";

                System.Text.RegularExpressions.Match match_Yea = leadingDigits.Match(dts);
                win.LPTime_Year_Txt.Text = match_Yea + "";

                // This removes the leading number and the separator after it. For example, "Y/M/D
                // h:m:s" becomes "M/D h:m:s", so the month is now at the front.
                dts = System.Text.RegularExpressions.Regex.Replace(dts, @"(^\d*)(\D*)", "");
                System.Text.RegularExpressions.Match match_Month = leadingDigits.Match(dts);
                win.LPTime_Month_Txt.Text = match_Month + "";

                dts = System.Text.RegularExpressions.Regex.Replace(dts, @"(^\d*)(\D*)", "");
                System.Text.RegularExpressions.Match match_Days = leadingDigits.Match(dts);
                win.LPTime_Days_Txt.Text = match_Days + "";

                // This step removes everything up to the first whitespace, not just digits. It
                // skips the day together with anything attached to it, so the hour comes next even
                // if the culture adds non-digit text after the date.
                dts = System.Text.RegularExpressions.Regex.Replace(dts, @"(^\S*)(\s*)", "");
                System.Text.RegularExpressions.Match match_hour = leadingDigits.Match(dts);
                win.LPTime_Hour_Txt.Text = match_hour + "";

                dts = System.Text.RegularExpressions.Regex.Replace(dts, @"(^\d*)(\D*)", "");
                System.Text.RegularExpressions.Match match_minute = leadingDigits.Match(dts);
                win.LPTime_Minute_Txt.Text = match_minute + "";

                dts = System.Text.RegularExpressions.Regex.Replace(dts, @"(^\d*)(\D*)", "");
                System.Text.RegularExpressions.Match match_second = leadingDigits.Match(dts);
                win.LPTime_Second_Txt.Text = match_second + "";

                dts = System.Text.RegularExpressions.Regex.Replace(dts, @"(^\d*)(\D*)", "");
            }





            // The clicked image's name with the Pass marker is the name of the tile's path text
            // box. That same name is what the marked list stores, so it serves both for the lookup
            // and for the membership check below.
            String EditName_get = InText__p.Text;
            EditName_get = System.Text.RegularExpressions.Regex.Replace(EditName_get, "____l_Image_l____", "____l_Pass_l____");
            TextBox temp_EditTargetPass_Text = (System.Windows.Controls.TextBox)PictureWrap.FindName(EditName_get);

            bool AlreadyCheckFlg = false;

            // The preset named in LoadPresetList is found through three nested lookups: its group
            // grid, then the title stack inside it, then the TP text box inside that. Each step
            // calls FindName on the result of the one before, so the preset's group must exist in
            // PictureWrap.
            String PresetCopySave__get_F = LoadPresetList.Text + "____l_GroupGrid_l____";
            System.Windows.Controls.WrapPanel AddGrid_f = (System.Windows.Controls.WrapPanel)this.PictureWrap.FindName(PresetCopySave__get_F);

            string PresetCopySave__get_S = LoadPresetList.Text + "____l_TittleStack_l____";
            System.Windows.Controls.StackPanel AddGrid_tittle = (System.Windows.Controls.StackPanel)AddGrid_f.FindName(PresetCopySave__get_S);

            string PresetCopySaveGet__get_T = LoadPresetList.Text + "____l_TPtext_l____";
            System.Windows.Controls.TextBox AddGrid_tpText = (System.Windows.Controls.TextBox)AddGrid_tittle.FindName(PresetCopySaveGet__get_T);

            string TextWordTp = AddGrid_tpText.Text;

            string[] EdititemTemp_Get = EditLocalFile_List.Items.Cast<string>().ToArray();

            string ListGetname = "EditLocalFile_List";

            bool FromSort = true;

            // All four arguments are passed by reference. The membership loop below reads
            // EdititemTemp_Get after this call, so it sees whatever contents AutoNumbering_Func
            // leaves in the array.
            AutoNumbering_Func(ref TextWordTp, ref EdititemTemp_Get, ref ListGetname, ref FromSort);


            // The flag is set when the clicked tile's own path box is among the marked entries. A
            // duplicate entry just sets it again.
            foreach (String EditTempGet in EdititemTemp_Get)
            {
                if (EditTempGet == EditName_get)
                {
                    AlreadyCheckFlg = true;
                }
            }



            if (TempText == "コピー＆移動")
            {

                // The clicked tile's path must name a directory, tested through its Directory
                // attribute bit. A marked folder cannot be its own target, so in that case a
                // message is shown instead of the window. File.GetAttributes throws if the path
                // does not exist.
                if ((System.IO.File.GetAttributes(temp_EditTargetPass_Text.Text) & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory)
                {
                    if (AlreadyCheckFlg == false)
                    {
                        // setParent hands the dialog a reference back to this window, and Owner
                        // keeps it in front of the main window. Show opens it modelessly, so this
                        // method returns while the dialog stays open.
                        win.Tittle_textBox_SubWindow.Text = inputSearchPass_text.Text;
                        win.setParent(this);
                        win.Owner = this;
                        win.Show();
                    }
                    else if (AlreadyCheckFlg == true)
                    {
                        System.Windows.MessageBox.Show("移動先のフォルダは選択解除してください");
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("ファイルには移動できません");
                }
            }
            else if (TempText == "登録除外＆削除")
            {
                win.Tittle_textBox_SubWindow.Text = inputSearchPass_text.Text;
                win.setParent(this);
                win.Owner = this;
                win.Show();
            }
            else if (TempText == "リネーム")
            {

                win.Tittle_textBox_SubWindow.Text = inputSearchPass_text.Text;
                win.setParent(this);
                win.Owner = this;
                win.Show();


            }
            else if(TempText == "空フォルダ作成")
            {


                win.Tittle_textBox_SubWindow.Text = inputSearchPass_text.Text;
                EditName_get = System.Text.RegularExpressions.Regex.Replace(EditName_get, "____l_Image_l____", "____l_Pass_l____");
                System.Windows.Controls.TextBox get__Txtbox0 = (System.Windows.Controls.TextBox)PictureWrap.FindName(EditName_get);
                // The dialog gets the tile's path text and the control name of the path box. It
                // can then show the path and also find that box by name in this window.
                win.EditTargetPass_text.Text = get__Txtbox0.Text;
                win.EditTargetPass_WaKu.Text = EditName_get;

                win.setParent(this);
                win.Owner = this;
                win.Show();


            }
        }


    }


}
