/*
 * Event handlers for the per-tile controls placed in PictureWrap. A tile's controls share a group
 * prefix and a numeric suffix and differ by a marker segment such as ____l_Pass_l____ or
 * ____l_Check_l____. Each handler finds its siblings and the preset's hidden list boxes by
 * rewriting the sender's Name and calling FindName. The text and checkbox handlers resize boxes or
 * write edited values into the matching list box entry, then call NOT_SAVE_PRESET.
 * Image_RightClick stores the clicked image's name in InText__p, which
 * createNewWindow_FileEdit_Func later reads. It then builds a context menu whose items depend on
 * whether any tiles are marked.
 */
using System;
using System.Deployment.Application;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;


namespace Pix_Lunch
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// This toggles the path box between compact and expanded, using a height of exactly 22 as
        /// the compact state. Expanding sets Width and Height to NaN so the box sizes to its
        /// wrapped text, and hides the checkbox, button, combo box and memo box so the text can
        /// cover the tile. Any other height, including NaN after expanding, restores the 126 by 22
        /// compact box and shows the siblings again.
        /// </summary>
        private void InPassText(object sender, EventArgs e)
        {


            System.Windows.Controls.TextBox tb = (System.Windows.Controls.TextBox)sender;
            String TbName__get = tb.Name;

            // Swapping the Pass marker for another marker gives the sibling control of the same
            // tile. For example, the box "g____l_Pass_l____4" leads to button
            // "g____l_ButtonA_l____4" and checkbox "g____l_Check_l____4".
            string Name__get_A = System.Text.RegularExpressions.Regex.Replace(tb.Name, "____l_Pass_l____", "____l_ButtonA_l____");
            System.Windows.Controls.Button ButtonA__get = (System.Windows.Controls.Button)this.PictureWrap.FindName(Name__get_A);

            string Name__get_B = System.Text.RegularExpressions.Regex.Replace(tb.Name, "____l_Pass_l____", "____l_Check_l____");
            System.Windows.Controls.CheckBox CheckBox__get = (System.Windows.Controls.CheckBox)this.PictureWrap.FindName(Name__get_B);

            string Name__get_C = System.Text.RegularExpressions.Regex.Replace(tb.Name, "____l_Pass_l____", "____l_Gcombo_l____");
            System.Windows.Controls.ComboBox GComboBox__get = (System.Windows.Controls.ComboBox)this.PictureWrap.FindName(Name__get_C);
            string Name__get_D = System.Text.RegularExpressions.Regex.Replace(tb.Name, "____l_Pass_l____", "____l_Text_l____");
            System.Windows.Controls.TextBox GText__get = (System.Windows.Controls.TextBox)this.PictureWrap.FindName(Name__get_D);

            // This lookup by the sender's own name returns the same box as tb. Height and size are
            // read and set through it.
            System.Windows.Controls.TextBox TextGet = (System.Windows.Controls.TextBox)this.PictureWrap.FindName(TbName__get);
            double TextBoxHeight__Get = TextGet.Height;
           

            if (TextBoxHeight__Get == 22)
            {
                TextGet.Width = Double.NaN;
                TextGet.Height = Double.NaN;
                CheckBox__get.Visibility = System.Windows.Visibility.Hidden;
                ButtonA__get.Visibility = System.Windows.Visibility.Hidden;
                GComboBox__get.Visibility = System.Windows.Visibility.Hidden;
                GText__get.Visibility = System.Windows.Visibility.Hidden;
                Keyboard.ClearFocus();
                tb.TextWrapping = TextWrapping.Wrap;
            }
            else 
            {
                TextGet.Width = 126;
                TextGet.Height = 22;
                CheckBox__get.Visibility = System.Windows.Visibility.Visible;
                ButtonA__get.Visibility = System.Windows.Visibility.Visible;
                GComboBox__get.Visibility = System.Windows.Visibility.Visible;
                GText__get.Visibility = System.Windows.Visibility.Visible;                                  
                Keyboard.ClearFocus();
                tb.TextWrapping = TextWrapping.NoWrap;
            }

            


        }
        /// <summary>
        /// Works like InPassText for the memo box, using 20 as the compact height and 150 as the
        /// compact width. No sibling controls are hidden.
        /// </summary>
        private void InIndexText(object sender, EventArgs e)
        {
            System.Windows.Controls.TextBox tb = (System.Windows.Controls.TextBox)sender;
            String TbName__get = tb.Name;
                     

            System.Windows.Controls.TextBox TextGet = (System.Windows.Controls.TextBox)this.PictureWrap.FindName(TbName__get);
            double TextBoxHeight__Get = TextGet.Height;


            if (TextBoxHeight__Get == 20)
            {
                TextGet.Width = Double.NaN;
                TextGet.Height = Double.NaN;              
                Keyboard.ClearFocus();
                TextGet.TextWrapping = TextWrapping.Wrap;
            }
            else
            {
                TextGet.Width = 150;
                TextGet.Height = 20;
                
                Keyboard.ClearFocus();
                TextGet.TextWrapping = TextWrapping.NoWrap;
            }





        }
        /// <summary>
        /// Always returns the memo box to its compact 150 by 20 size, whichever state it was in.
        /// </summary>
        private void OutIndexText(object sender, EventArgs e)
        {
            System.Windows.Controls.TextBox tb = (System.Windows.Controls.TextBox)sender;
            String TbName__get = tb.Name;
            
            System.Windows.Controls.TextBox TextGet = (System.Windows.Controls.TextBox)this.PictureWrap.FindName(TbName__get);
            TextGet.Width = 150;
            TextGet.Height = 20;
        }


        /// <summary>
        /// The box name ends with the tile's 1-based position, which is the row to replace in the
        /// group's ListIndex box. For example, "g____l_Text_l____3" gives index "3" and group "g",
        /// so item 2 of "g____l_ListIndex_l____" becomes the new text.
        /// </summary>
        private void ChangeIndexText(object sender, EventArgs e)
        {
            System.Windows.Controls.TextBox tb = (System.Windows.Controls.TextBox)sender;
            Regex r = new Regex(@"(\d*$)", RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match match = r.Match(tb.Name);

            String listIndex_Get = match + "";


            string listName__get = System.Text.RegularExpressions.Regex.Replace(tb.Name, @"(\d*$)", "");
            string listName_A = System.Text.RegularExpressions.Regex.Replace(listName__get, "____l_Text_l____", "");

            string listName__get_A = listName_A + "____l_ListIndex_l____";
            System.Windows.Controls.ListBox IndexListBox__Get = (System.Windows.Controls.ListBox)this.PictureWrap.FindName(listName__get_A);


            System.Windows.Controls.TextBox tb_p = (System.Windows.Controls.TextBox)sender;
            String TbName__get_p = tb_p.Name;
            System.Windows.Controls.TextBox TextGet_p = (System.Windows.Controls.TextBox)this.PictureWrap.FindName(TbName__get_p);


            // int.Parse throws if the name has no trailing digits. RemoveAt then Insert at the
            // same position keeps the list's length and order, with only that row changed.
            int iListIndex = int.Parse(listIndex_Get);
            IndexListBox__Get.Items.RemoveAt(iListIndex - 1);
            IndexListBox__Get.Items.Insert(iListIndex - 1, TextGet_p.Text);

            // Marks the preset as changed after the list update.
            NOT_SAVE_PRESET();
        }




        /// <summary>
        /// Same scheme as ChangeIndexText, but the Pass marker is stripped and the path text is
        /// written into the group's ListPass box.
        /// </summary>
        private void ChangePassText(object sender, EventArgs e)
        {
            System.Windows.Controls.TextBox tb = (System.Windows.Controls.TextBox)sender;

            Regex r = new Regex(@"(\d*$)", RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match match = r.Match(tb.Name);

            String listName__Pass = match + "";


            string listName__get = System.Text.RegularExpressions.Regex.Replace(tb.Name, @"(\d*$)", "");
            string listName__get_A = System.Text.RegularExpressions.Regex.Replace(listName__get, "____l_Pass_l____", "");
            string listName__get_B = listName__get_A + "____l_GroupGrid_l____";
            System.Windows.Controls.WrapPanel Grid__Get = (System.Windows.Controls.WrapPanel)this.PictureWrap.FindName(listName__get_B);

            string listName__get_C = listName__get_A + "____l_ListPass_l____";
            System.Windows.Controls.ListBox PassListBox__Get = (System.Windows.Controls.ListBox)this.PictureWrap.FindName(listName__get_C);

            System.Windows.Controls.TextBox tb_p = (System.Windows.Controls.TextBox)sender;
            String TbName__get_p = tb_p.Name;
            System.Windows.Controls.TextBox TextGet_p = (System.Windows.Controls.TextBox)this.PictureWrap.FindName(TbName__get_p);


            // The 1-based suffix becomes a 0-based list position. For example, tile 1 replaces
            // item 0.
            int iPassIndex = int.Parse(listName__Pass);
            PassListBox__Get.Items.RemoveAt(iPassIndex - 1);            
            PassListBox__Get.Items.Insert(iPassIndex - 1, TextGet_p.Text);

            NOT_SAVE_PRESET();
        }

        /// <summary>
        /// Records a tile's checked state as the string "True" or "False" at the tile's row in the
        /// group's ListCheck box.
        /// </summary>
        private void CheckClick_func(object sender, EventArgs e)
        {
            System.Windows.Controls.CheckBox cb = (System.Windows.Controls.CheckBox)sender;

            Regex r = new Regex(@"(\d*$)", RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match match = r.Match(cb.Name);

            String LIndex_Get = match + "";

            string listName__get = System.Text.RegularExpressions.Regex.Replace(cb.Name, @"(\d*$)", "");
            string listName__get_A = System.Text.RegularExpressions.Regex.Replace(listName__get, "____l_Check_l____", "");



            // In multi-show mode the clicked tile's group becomes the active preset, and
            // OptimizationLocalPreset_Light runs before the list is updated. The update below then
            // applies while that group is selected.
            if (MultiShowMode.IsChecked == true)
            {
                LoadPresetList.Text = listName__get_A;
                Edit_ManyLPpreset_Select.Text = listName__get_A;
                OptimizationLocalPreset_Light();
            }                      
           

            string listName__get_B = listName__get_A + "____l_ListCheck_l____";
            System.Windows.Controls.ListBox ListCheck__get = (System.Windows.Controls.ListBox)this.PictureWrap.FindName(listName__get_B);

            System.Windows.Controls.CheckBox cb_p = (System.Windows.Controls.CheckBox)sender;
            String TbName__get_p = cb_p.Name;
            System.Windows.Controls.CheckBox TextGet_p = (System.Windows.Controls.CheckBox)this.PictureWrap.FindName(TbName__get_p);

            int iPassIndex = int.Parse(LIndex_Get);
            ListCheck__get.Items.RemoveAt(iPassIndex - 1);
            if (TextGet_p.IsChecked == true)
            {
                ListCheck__get.Items.Insert(iPassIndex - 1, "True");
               
            }
            else if (TextGet_p.IsChecked == false)
            {
                ListCheck__get.Items.Insert(iPassIndex - 1, "False");

            }

            NOT_SAVE_PRESET();
        }




        /// <summary>
        /// Runs on right-click of a tile image. The control name stored in InText__p is how the
        /// edit dialog later finds the clicked tile.
        /// </summary>
        private void Image_RightClick(object sender, System.EventArgs e)
        {
            System.Windows.Controls.Image clickImage_get = (System.Windows.Controls.Image)sender;


            string ImageName__get_1 = clickImage_get.Name;

            System.Windows.Controls.Image clickedImage = (System.Windows.Controls.Image)this.PictureWrap.FindName(ImageName__get_1);

            InText__p.Text = ImageName__get_1;



            // Removing the trailing digits gives the group's control names, which have no tile
            // index. Grid, then title stack, then the program combo box are each looked up inside
            // the one before.
            string ImageName__get_1_AAA = System.Text.RegularExpressions.Regex.Replace(ImageName__get_1, "(\\d*$)", "");
            string ImageName__get_Temp0 = System.Text.RegularExpressions.Regex.Replace(ImageName__get_1_AAA, "____l_Image_l____", "____l_GroupGrid_l____");

            System.Windows.Controls.WrapPanel WrapGet_UrlSave_WithTp_AAA = (System.Windows.Controls.WrapPanel)this.PictureWrap.FindName(ImageName__get_Temp0);

            string ImageName__get_Temp1 = System.Text.RegularExpressions.Regex.Replace(ImageName__get_1_AAA, "____l_Image_l____", "____l_TittleSubSub_l____");
            System.Windows.Controls.StackPanel StackTittle_WithTp__AAA = (System.Windows.Controls.StackPanel)WrapGet_UrlSave_WithTp_AAA.FindName(ImageName__get_Temp1);

            string ImageName__get_Temp2 = System.Text.RegularExpressions.Regex.Replace(ImageName__get_1_AAA, "____l_Image_l____", "____l_LocalSoftSet_l____");
            System.Windows.Controls.ComboBox AppSetTargetFiles_WithTp__AAA = (System.Windows.Controls.ComboBox)StackTittle_WithTp__AAA.FindName(ImageName__get_Temp2);
            string[] GetItem__SoftIndex = AppSetTargetFiles_WithTp__AAA.Items.Cast<string>().ToArray();

            int loop0 = 1;
            string KeepTxt__Get_A = "";
            string KeepTxt__Get_B = "";
            string KeepTxt__Get_C = "";

            // Only the first three combo box entries are kept, in order. If there are fewer, the
            // missing ones stay empty, and their "open with" headers carry no program name.
            foreach (String StrData in GetItem__SoftIndex)
            {               
                if (loop0 == 1)
                {
                    KeepTxt__Get_A = StrData;
                }
                else if (loop0 == 2)
                {
                    KeepTxt__Get_B = StrData;
                }
                else if (loop0 == 3)
                {
                    KeepTxt__Get_C = StrData;
                }
                                                      
                loop0++;
            }


            string NameStr_GetA = System.IO.Path.GetFileNameWithoutExtension(KeepTxt__Get_A);
            string NameStr_GetB = System.IO.Path.GetFileNameWithoutExtension(KeepTxt__Get_B);
            string NameStr_GetC = System.IO.Path.GetFileNameWithoutExtension(KeepTxt__Get_C);


            // The number of marked tiles decides which menu is built.
            int EditListCount__get = EditLocalFile_List.Items.Count;

            // A fresh menu is built and attached on each right-click. It therefore reflects the
            // marked count and program list at that moment.
            ContextMenu cm = new ContextMenu();
            clickedImage.ContextMenu = cm;



            // With marked tiles the menu offers only the three batch actions: copy/move,
            // exclude/delete and rename. With none it offers the single-item actions.
            if (EditListCount__get > 0)
            {
                System.Windows.Controls.MenuItem mi0 = new System.Windows.Controls.MenuItem();
                mi0.Header = "選択アイテムの「コピー」or「移動」メニューを開く";
                cm.Items.Add(mi0);
                mi0.Click += EditCopyFolder_Click;

                System.Windows.Controls.MenuItem mi1 = new System.Windows.Controls.MenuItem();
                mi1.Header = "選択アイテムの「登録除外」or「削除」メニューを開く";
                cm.Items.Add(mi1);
                mi1.Click += EditDelFile_Click;

                System.Windows.Controls.MenuItem mi2 = new System.Windows.Controls.MenuItem();
                mi2.Header = "選択アイテムの「リネーム」メニューを開く";
                cm.Items.Add(mi2);
                mi2.Click += EditAddTagRename_Click;


            }
            else if (EditListCount__get == 0)
            {
                System.Windows.Controls.MenuItem mi0 = new System.Windows.Controls.MenuItem();
                mi0.Header = "このファイルのフォルダを開く";
                cm.Items.Add(mi0);
                mi0.Click += FolderOpenThumb_Click;

                System.Windows.Controls.MenuItem mi1 = new System.Windows.Controls.MenuItem();
                mi1.Header = "再更新する";
                cm.Items.Add(mi1);
                mi1.Click += ReUpDatePass_Click;


                System.Windows.Controls.MenuItem mi1_2 = new System.Windows.Controls.MenuItem();
                mi1_2.Header = "「メモボックス」にファイル名を書き込む";
                cm.Items.Add(mi1_2);
                mi1_2.Click += IndexNameAttatch_Click;



                 System.Windows.Controls.MenuItem mi1_3 = new System.Windows.Controls.MenuItem();
                mi1_3.Header = "サムネ画像に「メモボックス」テキストを焼付け";
                cm.Items.Add(mi1_3);
                mi1_3.Click += IndexNameImageWrite_Click;

                System.Windows.Controls.MenuItem mi2 = new System.Windows.Controls.MenuItem();
                mi2.Header = "１アイテム作成編集メニューを開く";
                cm.Items.Add(mi2);
                mi2.Click += NewFolderItemCreate_Click;

                System.Windows.Controls.MenuItem mi3 = new System.Windows.Controls.MenuItem();
                mi3.Header = "画像のみサムネイル化(Passは更新しない)";
                cm.Items.Add(mi3);
                mi3.Click += ThumbCreatOnly_Click;

                System.Windows.Controls.MenuItem mi4 = new System.Windows.Controls.MenuItem();
                mi4.Header = "スクリーンキャプチャ画像をサムネ画像に適用";
                cm.Items.Add(mi4);
                mi4.Click += ClipPicPaste_Click;

                System.Windows.Controls.MenuItem mi4D = new System.Windows.Controls.MenuItem();
                mi4D.Header = "項目の登録除外";
                cm.Items.Add(mi4D);
                mi4D.Click += menuItemDelete_Click;

                // These three "open with" items follow the order of the first three combo box
                // entries, matched to the SoftA, SoftB and SoftC handlers.
                System.Windows.Controls.MenuItem mi4Tempo = new System.Windows.Controls.MenuItem();

                mi4Tempo.Header = NameStr_GetA + " で開く";             
                cm.Items.Add(mi4Tempo);
                mi4Tempo.Click += SoftA_Used_Click;

                System.Windows.Controls.MenuItem mi4Tempo1 = new System.Windows.Controls.MenuItem();
                mi4Tempo1.Header = NameStr_GetB + " で開く";            
                cm.Items.Add(mi4Tempo1);
                mi4Tempo1.Click += SoftB_Used_Click;

                System.Windows.Controls.MenuItem mi4Tempo2 = new System.Windows.Controls.MenuItem();
                mi4Tempo2.Header = NameStr_GetC + " で開く";               
                cm.Items.Add(mi4Tempo2);
                mi4Tempo2.Click += SoftC_Used_Click;


            }



        }
    }
}
