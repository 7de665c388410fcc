/*
 * Runs file operations on the items queued in the main window's EditLocalFile_List: copy, move,
 * recycle-bin delete, unregister, and four kinds of batch rename. It also handles single-item
 * rename, new folder and text file creation, a level mark, and an override of the stored creation
 * time. Each item is the name of a TextBox in RootForm.PictureWrap whose Text holds a file or
 * folder path. Sibling controls are found by swapping the "____l_Pass_l____" marker in that name
 * for "____l_Image_l____", "____l_Check_l____" or "____l_Text_l____". Batch renames run in two
 * steps: FileEdit_FinalYesNo_Func fills a preview list, and FinalYes_Btn_Click then calls
 * FileEdit_Func to do the work. Renames also move the item's thumbnail under
 * CurrentDirectory\MM\SamP\<preset>\, and setParent must be called before any handler runs because
 * every handler reads RootWindow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.IO;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using HM = System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using System.Drawing;
using Microsoft.VisualBasic.FileIO;


namespace Pix_Lunch
{
    public partial class Window1 : Window
    {
        /// <summary>
        /// Main window that owns the item controls and the queued list; null until setParent is
        /// called, and every handler below dereferences it.
        /// </summary>
        private MainWindow RootWindow;

        public Window1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called right after construction; without it the first handler that touches
        /// RootForm throws a NullReferenceException.
        /// </summary>
        public void setParent(MainWindow parent)
        {
            RootWindow = parent;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }


        /// <summary>
        /// Walks a snapshot of the queued names, applies EditMode to each one, and updates the
        /// progress label after each item. Each item has its own try, so a failure shows a
        /// mode-specific message and the loop moves on to the next item. Non-rename modes remove
        /// each successful item from the list, and only an empty list at the end triggers the
        /// completion UI and summary message. EditMode is passed by ref but is never reassigned
        /// here.
        /// </summary>
        public void FileEdit_Func(ref String EditMode)
        {
            MainWindow RootForm = RootWindow;
            // The main window is re-enabled before the work starts, so the message boxes and
            // DoEvents calls below run with it active.
            RootForm.IsEnabled = true;

            string Target__Pass1 = RootForm.InText__p.Text;
            // InText__p holds an "Image" control name; swapping the marker gives the name of the
            // TextBox whose Text is the destination folder for Copy and Move. The patterns contain
            // no regex metacharacters, so they act as plain text replacement.
            Target__Pass1 = System.Text.RegularExpressions.Regex.Replace(Target__Pass1, "____l_Image_l____", "____l_Pass_l____");
            // If no control has this name, FindName returns null and the next line throws outside
            // the per-item try, which ends the whole run before any item is touched.
            TextBox gTarget_Pass_WaKu = (TextBox)RootForm.PictureWrap.FindName(Target__Pass1);
            string MoveOrCopy_FolderPass = gTarget_Pass_WaKu.Text;
            double counter = 0;

            // ToArray takes a copy so that Items.Remove inside the loop does not change the
            // collection being enumerated; Cast<String> throws if any list entry is not a string.
            String[] itemarray = RootForm.EditLocalFile_List.Items.Cast<String>().ToArray();
            // Stored as double so that counter / DoCount0_Max below is a floating division rather
            // than an integer one.
            double DoCount0_Max = itemarray.Length;
            double progressPercent = 0;
            // serialNumber counts down from the item total, so serial rename numbers the first
            // listed item highest and the last listed item 1.
            double serialNumber = DoCount0_Max;

            
            // Each value is the x:Name of a path TextBox in PictureWrap's name scope, not a path
            // itself.
            foreach (var value in itemarray)
            {
                try
                {
                    // Incremented before any work, so a failed item still counts toward the
                    // progress percentage and the "N items" summary.
                    counter++;

                    TextBox gTarget_Pass_Value = (TextBox)RootForm.PictureWrap.FindName(value);
                    string GetRoot = Path.GetDirectoryName(gTarget_Pass_Value.Text);
                    string GetFileAndExtension = Path.GetFileName(gTarget_Pass_Value.Text);
                    string GetFile = Path.GetFileNameWithoutExtension(gTarget_Pass_Value.Text);
                    string GetExtension = Path.GetExtension(gTarget_Pass_Value.Text);
                    String MoveOrCopySource_FilePass = gTarget_Pass_Value.Text;
                    // The destination keeps the source's name: folder D:\dst with source
                    // C:\a\b.jpg gives D:\dst\b.jpg.
                    string thisMoveOrCopy_FilePass = MoveOrCopy_FolderPass + "\\" + GetFileAndExtension;

                    // The mode strings here must match exactly those set by YesBtn_Sub_Click,
                    // NoBtn_Sub_Click and FinalYes_Btn_Click; an unmatched string does nothing to
                    // the file but still removes the item from the list below.
                    if (EditMode == "CopyMode")
                    {
                        // The Directory attribute bit decides between the folder and the file
                        // routine. GetAttributes throws if the source path no longer exists, which
                        // sends the item to the catch.
                        if(((System.IO.File.GetAttributes(MoveOrCopySource_FilePass) & FileAttributes.Directory) == FileAttributes.Directory))
                        {
                            MainWindow.CopyDirectory(MoveOrCopySource_FilePass, thisMoveOrCopy_FilePass);
                        }
                        else
                        {
                            // overwrite is false, so an existing file at the destination makes
                            // Copy throw. The item then skips Items.Remove and stays queued.
                            File.Copy(MoveOrCopySource_FilePass, thisMoveOrCopy_FilePass, false);
                        }
                    }
                    else if (EditMode == "MoveMode")
                    {
                        if (((System.IO.File.GetAttributes(MoveOrCopySource_FilePass) & FileAttributes.Directory) == FileAttributes.Directory))
                        {
                            // Directory.Move and File.Move throw if the destination name already
                            // exists; the item then stays in the list.
                            System.IO.Directory.Move(MoveOrCopySource_FilePass, thisMoveOrCopy_FilePass);
                        }
                        else
                        {
                            File.Move(MoveOrCopySource_FilePass, thisMoveOrCopy_FilePass);
                        }
                        // The Image-form name of the moved item is written back to InText__p.
                        // After the loop it holds the last successful item's name; the destination
                        // lookup above has already been done, so this run is unaffected.
                        string Target__Pass3 = System.Text.RegularExpressions.Regex.Replace(value, "____l_Pass_l____", "____l_Image_l____");
                        RootForm.InText__p.Text = Target__Pass3;
                        // The item's path is overwritten with a fixed marker text instead of the
                        // real path. Once the list is empty, LocalItemsSort_func is called with
                        // "DeleteMode".
                        gTarget_Pass_Value.Text = "DeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObject";
                    }
                    else if (EditMode == "RemoveMode")
                    {
                        // Removal only changes the list and the item's controls; no file is
                        // touched.
                        string Target__Pass3 = System.Text.RegularExpressions.Regex.Replace(value, "____l_Pass_l____", "____l_Image_l____");
                        RootForm.InText__p.Text = Target__Pass3;
                        gTarget_Pass_Value.Text = "DeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObject";
                    }
                    else if (EditMode == "DeleteMode")
                    {
                        if (((System.IO.File.GetAttributes(MoveOrCopySource_FilePass) & FileAttributes.Directory) == FileAttributes.Directory))
                        {
                            // The VisualBasic FileSystem routines send the item to the Recycle Bin
                            // and show only error dialogs, not a confirmation.
                            FileSystem.DeleteDirectory(MoveOrCopySource_FilePass, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                        }
                        else
                        {
                            FileSystem.DeleteFile(MoveOrCopySource_FilePass, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                        }

                        string Target__Pass3 = System.Text.RegularExpressions.Regex.Replace(value, "____l_Pass_l____", "____l_Image_l____");
                        RootForm.InText__p.Text = Target__Pass3;
                        gTarget_Pass_Value.Text = "DeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObjectDeleteObject";
                    }
                    else if (EditMode == "SerialNumberRenameMode")
                    {
                        // Left null when the counter's digit count matches no case below, and a
                        // null in the concatenation at the rename path adds nothing. With 10000 or
                        // more items, five-digit counters therefore get no suffix.
                        string SertCounter = null;
                        // A whole-number double converts without a decimal part, so 7.0 becomes
                        // "7".
                        string GetCounter = "" + serialNumber;
                        // The pad width follows the total item count. With 12 items, item number 5
                        // gets "_05"; with 150 items, number 7 gets "_007"; with 1200 items,
                        // number 42 gets "_0042".
                        if (DoCount0_Max < 100)
                        {
                            if (GetCounter.Length == 1)
                            {
                                SertCounter = ("_0" + GetCounter);
                            }
                            else if (GetCounter.Length == 2)
                            {
                                SertCounter = ("_" + GetCounter);
                            }
                        }
                        else if (DoCount0_Max < 1000)
                        {
                            if (GetCounter.Length == 1)
                            {
                                SertCounter = ("_00" + GetCounter);
                            }
                            else if (GetCounter.Length == 2)
                            {
                                SertCounter = ("_0" + GetCounter);
                            }
                            else if (GetCounter.Length == 3)
                            {
                                SertCounter = ("_" + GetCounter);
                            }
                        }
                        else if (DoCount0_Max >= 1000)
                        {
                            if (GetCounter.Length == 1)
                            {
                                SertCounter = ("_000" + GetCounter);
                            }
                            else if (GetCounter.Length == 2)
                            {
                                SertCounter = ("_00" + GetCounter);
                            }
                            else if (GetCounter.Length == 3)
                            {
                                SertCounter = ("_0" + GetCounter);
                            }
                            else if (GetCounter.Length == 4)
                            {
                                SertCounter = ("_" + GetCounter);
                            }
                        }
                        // The file stays in its own folder and keeps its extension.
                        // RenameTextBox_A "pic", suffix "_05" and ".jpg" give <folder>\pic_05.jpg.
                        // For a folder, Path.GetExtension returns whatever follows the last dot in
                        // its name, if anything.
                        string NewLPPass = (GetRoot + "\\" + RenameTextBox_A.Text + SertCounter + GetExtension);
                        // A folder in the list is renamed with Directory.Move, a file with File.Move.
                        if (Directory.Exists(MoveOrCopySource_FilePass)) { System.IO.Directory.Move(MoveOrCopySource_FilePass, NewLPPass); }
                        else { System.IO.File.Move(MoveOrCopySource_FilePass, NewLPPass); }
                        // The counter goes down as soon as the item is renamed, so a failed item
                        // leaves its number for the next item and a failed thumbnail move does not.
                        serialNumber--;
                        // The thumbnail key is computed from the old path, so it must come before
                        // the TextBox's Text is overwritten with NewLPPass a few lines below.
                        string set_Meta = MainWindow.MetaChange_Lt.setMeta(gTarget_Pass_Value.Text);
                        string curDir = Environment.CurrentDirectory;
                        // The thumbnail folder depends on Environment.CurrentDirectory, so a
                        // changed working directory points this at a different place.
                        string MyPresetPass = "" + curDir + "\\MM\\SamP";
                        string LP_Name = "\\" + RootForm.LoadPresetList.Text + "\\";
                        string MetaSamp_PassCH = "" + MyPresetPass + LP_Name + set_Meta + ".jpg";

                        gTarget_Pass_Value.Text = NewLPPass;
                        string set_Meta_2 = MainWindow.MetaChange_Lt.setMeta(NewLPPass);
                        string MetaSamp_Pass2_Folder = "" + MyPresetPass + LP_Name + set_Meta_2 + ".jpg";
                        // If the old thumbnail is missing or the new name exists, this throws
                        // after the item has already been renamed and its TextBox updated. The
                        // catch then shows the failure message for an item whose rename has in
                        // fact taken place.
                        System.IO.File.Move(MetaSamp_PassCH, MetaSamp_Pass2_Folder);

                    }
                    else if (EditMode == "ReplaceRenameMode")
                    {
                        string OldBaseRootName = GetFileAndExtension;
                        // RenameTextBox_A is used as a regex pattern, and every match in the whole
                        // name, extension included, is replaced. "photo.jpg" with A "o" and B "0"
                        // becomes "ph0t0.jpg"; A "." matches every character. An invalid pattern
                        // throws and lands in the catch for that item.
                        string buGetRootName = System.Text.RegularExpressions.Regex.Replace(OldBaseRootName, RenameTextBox_A.Text, RenameTextBox_B.Text);

                        string OldLPPass = gTarget_Pass_Value.Text;
                        // Because the whole name went through the replace, the extension can
                        // change too.
                        string NewLPPass = (GetRoot + "\\" + buGetRootName);
                        if (Directory.Exists(OldLPPass)) { System.IO.Directory.Move(OldLPPass, NewLPPass); }
                        else { System.IO.File.Move(OldLPPass, NewLPPass); }


                        string set_Meta = MainWindow.MetaChange_Lt.setMeta(gTarget_Pass_Value.Text);
                        string curDir = Environment.CurrentDirectory;
                        string MyPresetPass = "" + curDir + "\\MM\\SamP";
                        string LP_Name = "\\" + RootForm.LoadPresetList.Text + "\\";
                        string MetaSamp_PassCH = "" + MyPresetPass + LP_Name + set_Meta + ".jpg";
                        gTarget_Pass_Value.Text = NewLPPass;
                        string set_Meta_2 = MainWindow.MetaChange_Lt.setMeta(NewLPPass);
                        string MetaSamp_Pass2_Folder = "" + MyPresetPass + LP_Name + set_Meta_2 + ".jpg";
                        System.IO.File.Move(MetaSamp_PassCH, MetaSamp_Pass2_Folder);
                    }
                    else if (EditMode == "LastStringRenameMode")
                    {
                        // The text is added between base name and extension: "cat.png" with "_x"
                        // becomes "cat_x.png".
                        string buGetRootName = GetFile + RenameTextBox_A.Text + GetExtension;

                        string OldLPPass = gTarget_Pass_Value.Text;
                        string NewLPPass = (GetRoot + "\\" + buGetRootName);
                        if (Directory.Exists(OldLPPass)) { System.IO.Directory.Move(OldLPPass, NewLPPass); }
                        else { System.IO.File.Move(OldLPPass, NewLPPass); }


                        string set_Meta = MainWindow.MetaChange_Lt.setMeta(gTarget_Pass_Value.Text);
                        string curDir = Environment.CurrentDirectory;
                        string MyPresetPass = "" + curDir + "\\MM\\SamP";
                        string LP_Name = "\\" + RootForm.LoadPresetList.Text + "\\";
                        string MetaSamp_PassCH = "" + MyPresetPass + LP_Name + set_Meta + ".jpg";
                        gTarget_Pass_Value.Text = NewLPPass;
                        string set_Meta_2 = MainWindow.MetaChange_Lt.setMeta(NewLPPass);
                        string MetaSamp_Pass2_Folder = "" + MyPresetPass + LP_Name + set_Meta_2 + ".jpg";
                        System.IO.File.Move(MetaSamp_PassCH, MetaSamp_Pass2_Folder);
                    }
                    else if (EditMode == "FirstStringRenameMode")
                    {
                        // The text goes in front of the base name: "cat.png" with "x_" becomes
                        // "x_cat.png".
                        string buGetRootName = RenameTextBox_A.Text + GetFile + GetExtension;

                        string OldLPPass = gTarget_Pass_Value.Text;
                        string NewLPPass = (GetRoot + "\\" + buGetRootName);
                        if (Directory.Exists(OldLPPass)) { System.IO.Directory.Move(OldLPPass, NewLPPass); }
                        else { System.IO.File.Move(OldLPPass, NewLPPass); }

                        string set_Meta = MainWindow.MetaChange_Lt.setMeta(gTarget_Pass_Value.Text);
                        string curDir = Environment.CurrentDirectory;
                        string MyPresetPass = "" + curDir + "\\MM\\SamP";
                        string LP_Name = "\\" + RootForm.LoadPresetList.Text + "\\";
                        string MetaSamp_PassCH = "" + MyPresetPass + LP_Name + set_Meta + ".jpg";
                        gTarget_Pass_Value.Text = NewLPPass;
                        string set_Meta_2 = MainWindow.MetaChange_Lt.setMeta(NewLPPass);
                        string MetaSamp_Pass2_Folder = "" + MyPresetPass + LP_Name + set_Meta_2 + ".jpg";
                        System.IO.File.Move(MetaSamp_PassCH, MetaSamp_Pass2_Folder);
                    }

                    // Rename modes keep their items queued so the renamed entries stay listed, and
                    // the other modes remove each finished item. As a result, after a rename run
                    // the list is empty only if it started empty, and the rename summary messages
                    // at the end then report 0.
                    if (
                        EditMode == "SerialNumberRenameMode" ||
                        EditMode == "ReplaceRenameMode" ||
                        EditMode == "LastStringRenameMode" ||
                        EditMode == "FirstStringRenameMode"
                        )
                    {

                    }
                    else
                    {

                        // Reached only when the item's work did not throw, so failed items remain
                        // queued for another attempt.
                        RootForm.EditLocalFile_List.Items.Remove(value);
                    }

                    // Example: the 3rd of 8 items gives 37.5, which Math.Floor shows as 37%.
                    progressPercent = ((counter / DoCount0_Max) * 100);
                    double DoCount = Math.Floor(progressPercent);

                    if(EditMode == "CopyMode")
                    {
                        // The progress labels are in Japanese, as are all user messages in this
                        // window; change them together with the matching checks elsewhere if any
                        // label text is also compared.
                        CounterNum.Content = "" + DoCount + "%  " + "コピー中";
                    }
                    else if (EditMode == "MoveMode")
                    {
                        CounterNum.Content = "" + DoCount + "%  " + "移動中";
                    }
                    else if (EditMode == "RemoveMode")
                    {
                        CounterNum.Content = "" + DoCount + "%  " + "登録除外中";
                    }
                    else if (EditMode == "DeleteMode")
                    {
                        CounterNum.Content = "" + DoCount + "%  " + "ファイル削除中";
                    }
                    else if (EditMode == "SerialNumberRenameMode")
                    {
                        CounterNum.Content = "" + DoCount + "%  " + "ファイル連番リネーム中";
                    }
                    else if (EditMode == "ReplaceRenameMode")
                    {
                        CounterNum.Content = "" + DoCount + "%  " + "ファイル置換リネーム中";
                    }
                    else if (EditMode == "LastStringRenameMode")
                    {
                        CounterNum.Content = "" + DoCount + "%  " + "語尾追加リネーム中";
                    }
                    else if (EditMode == "FirstStringRenameMode")
                    {
                        CounterNum.Content = "" + DoCount + "%  " + "語頭追加リネーム中";
                    }

                    // Runs only after a successful item; a failed item jumps to the catch and
                    // skips both the progress label and these calls.
                    RootForm.DoEvents();
                    RootForm.DoEvents();
                }
                catch(Exception)
                {
                    // Clears the index message list before the mode's failure message is shown;
                    // the loop then goes on with the next item.
                    IndexMessageListBox.Items.Clear();
                    if (EditMode == "CopyMode")
                    {
                        System.Windows.MessageBox.Show("何らかの理由でコピーできませんでした");
                    }
                    else if (EditMode == "MoveMode")
                    {
                        System.Windows.MessageBox.Show("何らかの理由で移動できませんでした");
                    }
                    else if (EditMode == "RemoveMode")
                    {
                        System.Windows.MessageBox.Show("何らかの理由で登録除外できませんでした");
                    }
                    else if (EditMode == "DeleteMode")
                    {
                        System.Windows.MessageBox.Show("何らかの理由でファイルを削除できませんでした");
                    }
                    else if (EditMode == "SerialNumberRenameMode")
                    {
                        System.Windows.MessageBox.Show("何らかの理由でファイルを連番化できませんでした");
                    }
                    else if (EditMode == "ReplaceRenameMode")
                    {
                        System.Windows.MessageBox.Show("何らかの理由でファイル名を置換できませんでした");
                    }
                    else if (EditMode == "LastStringRenameMode")
                    {
                        System.Windows.MessageBox.Show("何らかの理由でファイル名を置換できませんでした");
                    }
                    else if (EditMode == "FirstStringRenameMode")
                    {
                        System.Windows.MessageBox.Show("何らかの理由でファイル名を置換できませんでした");
                    }

                }
            }
            // The path in this field goes back to the main window's search path text.
            String aMoveOrCopy_LPpass = Tittle_textBox_SubWindow.Text;
            // Runs whether or not the list ended empty.
            RootForm.inputSearchPass_text.Text = "" + aMoveOrCopy_LPpass;

            // The main window is returned to its normal layout only after every queued item has
            // been processed and removed; any failure leaves it in edit mode.
            if (RootForm.EditLocalFile_List.Items.Count == 0)
            {
                // In multi-show mode the multi-preset selector is re-enabled; otherwise the top
                // menu is shown again.
                if (RootForm.MultiShowMode.IsChecked == true)
                {
                    RootForm.Edit_ManyLPpreset_Select.IsEnabled = true;
                }
                else if (RootForm.MultiShowMode.IsChecked == false)
                {
                    RootForm.TopMenuDock.Visibility = System.Windows.Visibility.Visible;
                }
                RootForm.EditLocalFileModeDock.Visibility = System.Windows.Visibility.Collapsed;
                RootForm.TopTag.Visibility = System.Windows.Visibility.Visible;
                RootForm.PictureDock.Background = System.Windows.Media.Brushes.LemonChiffon;

                if (EditMode == "CopyMode")
                {
                    System.Windows.MessageBox.Show("" + counter + "個のファイルを " + "コピー" + " しました");
                }
                else if(EditMode == "MoveMode")
                {
                    // Move, Remove and Delete all call LocalItemsSort_func with "DeleteMode" and
                    // no reverse, after their items' paths were replaced by the marker text.
                    string iLocalItemsSort_Mode = "DeleteMode";
                    bool iReverse = false;
                    RootForm.LocalItemsSort_func(ref iLocalItemsSort_Mode, ref iReverse);

                    System.Windows.MessageBox.Show("" + counter + "個のファイルを " + "移動" + " しました");

                    // Copy does not close the window or call NOT_SAVE_PRESET; Move, Remove and
                    // Delete do both, with the window closed before the main window is activated.
                    this.Close();
                    RootForm.Activate();
                    RootForm.NOT_SAVE_PRESET();
                }
                else if (EditMode == "RemoveMode")
                {
                    string iLocalItemsSort_Mode = "DeleteMode";
                    bool iReverse = false;
                    RootForm.LocalItemsSort_func(ref iLocalItemsSort_Mode, ref iReverse);

                    System.Windows.MessageBox.Show("" + counter + "個のファイルを " + "登録除外" + " しました");

                    this.Close();
                    RootForm.Activate();
                    RootForm.NOT_SAVE_PRESET();
                }
                else if (EditMode == "DeleteMode")
                {
                    string iLocalItemsSort_Mode = "DeleteMode";
                    bool iReverse = false;
                    RootForm.LocalItemsSort_func(ref iLocalItemsSort_Mode, ref iReverse);

                    System.Windows.MessageBox.Show("" + counter + "個のファイルを " + "削除" + " しました");

                    this.Close();
                    RootForm.Activate();
                    RootForm.NOT_SAVE_PRESET();
                }
                else if (EditMode == "SerialNumberRenameMode")
                {
                    // The rename branches call NOT_SAVE_PRESET but do not close here;
                    // FinalYes_Btn_Click closes the window after FileEdit_Func returns.
                    System.Windows.MessageBox.Show("" + counter + "個のファイルを " + "連番化" + " しました");
                    RootForm.NOT_SAVE_PRESET();
                }
                else if (EditMode == "ReplaceRenameMode")
                {
                    System.Windows.MessageBox.Show("" + counter + "個のファイルを " + "置換" + " しました");
                    RootForm.NOT_SAVE_PRESET();
                }
                else if (EditMode == "LastStringRenameMode")
                {
                    System.Windows.MessageBox.Show("" + counter + "個のファイルを " + "語尾追加" + " しました");
                    RootForm.NOT_SAVE_PRESET();
                }
                else if (EditMode == "FirstStringRenameMode")
                {
                    System.Windows.MessageBox.Show("" + counter + "個のファイルを " + "語頭追加" + " しました");
                    RootForm.NOT_SAVE_PRESET();
                }
            }
        }



        /// <summary>
        /// Runs the operation named by the Yes button's current content. Content matching neither
        /// label leaves EditMode empty; FileEdit_Func then changes no file but still removes every
        /// item from the list.
        /// </summary>
        public void YesBtn_Sub_Click(object sender, RoutedEventArgs e)
        {

            MainWindow RootForm = RootWindow;

            RootForm.IsEnabled = true;
            String EditMode = "";
            string label = "" + YesBtn_Sub.Content;

            if (label == "コピー")
            {
                EditMode = "CopyMode";
            }
            else if (label == "登録除外")
            {
                EditMode = "RemoveMode";
            }

            // For Remove mode FileEdit_Func may already have closed this window when the list
            // emptied; the Close below runs either way.
            FileEdit_Func(ref EditMode);

            // The main window becomes Owner just before closing, so Windows returns focus to it.
            Owner = RootForm;
            this.Close();
        }

        /// <summary>
        /// The No button does two different things by its content: delete shows a confirmation
        /// preview first, while move runs at once.
        /// </summary>
        public void NoBtn_Sub_Click(object sender, RoutedEventArgs e)
        {
            string label = "" + NoBtn_Sub.Content;
            string EditMode = "";

            MainWindow RootForm = RootWindow;
            // Delete switches the window to the final confirmation panel and lists the exact
            // paths; the deletion itself happens in FinalYes_Btn_Click.
            if (label == "削除")
            {
                EditMode = "DeleteMode";
                EditTypeText.Text = "下記リストの元ファイルをすべて削除します";
                RenameStackPanel.Visibility = Visibility.Collapsed;
                EditButton_Group.Visibility = Visibility.Collapsed;
                FinalYes_Btn.Content = "元ファイル削除(Delete)";
                // EditTypeText set above is the key FinalYes_Btn_Click compares to pick
                // DeleteMode, so the two strings must stay identical.
                FileEdit_FinalYesNo_Func(ref EditMode);
                
            }
            else if (label == "移動")
            {
                // Within this branch the label is always the move label, so EditMode is always
                // MoveMode here.
                RootForm.IsEnabled = true;
                if (label == "移動")
                {
                    EditMode = "MoveMode";
                }
                else if (label == "削除")
                {
                    EditMode = "DeleteMode";
                }

                FileEdit_Func(ref EditMode);

                Owner = RootForm;
                this.Close();
            }
        }


        /// <summary>
        /// Shared exit path: it re-enables and reactivates the main window before closing, so that
        /// window is not left disabled.
        /// </summary>
        public void CancelAndCloseWindow_Func()
        {
            MainWindow RootForm = RootWindow;
            RootForm.IsEnabled = true;
            Owner = RootForm;
            RootForm.Activate();
            this.Close();
        }


        private void Cancel_Btn_Click(object sender, RoutedEventArgs e)
        {
            CancelAndCloseWindow_Func();
        }

        private void RenameCancel_Btn_Click(object sender, RoutedEventArgs e)
        {
            CancelAndCloseWindow_Func();
        }

        /// <summary>
        /// Same as CancelAndCloseWindow_Func but without activating the main window.
        /// </summary>
        private void FinalNo_Btn_Click(object sender, RoutedEventArgs e)
        {
            MainWindow RootForm = RootWindow;
            RootForm.IsEnabled = true;
            Owner = RootForm;
            this.Close();
        }

        /// <summary>
        /// Switches to the preview panel for serial renaming; nothing is renamed until the final
        /// Yes button is pressed.
        /// </summary>
        public void SerialNumberRename_Btn_Click(object sender, RoutedEventArgs e)
        {
            String EditMode = "SerialNumberRenameMode";

            // FinalYes_Btn_Click picks its mode by comparing this exact text, so both places must
            // change together.
            EditTypeText.Text = "連番リネーム";
            RenameStackPanel.Visibility = Visibility.Collapsed;
            EditButton_Group.Visibility = Visibility.Collapsed;
            RenameButtonGroup.Visibility = Visibility.Collapsed;
            FinalYes_Btn.Content = "連番リネーム";

            FileEdit_FinalYesNo_Func(ref EditMode);
        }

        /// <summary>
        /// RenameTextBox_A is used as a regex, and a leading bracket is escaped only at the first
        /// character. "(1)" becomes "\(1)", whose unmatched ")" still makes Regex throw. Such an
        /// exception from the preview lands in the catch below.
        /// </summary>
        private void ReplaceRename_Btn_Click(object sender, RoutedEventArgs e)
        {
            string renamePattern = RenameTextBox_A.Text;
            if (renamePattern.StartsWith("("))
            {
                MessageBox.Show("前エラーカッコあり");
                // Only the first character gets a backslash; any other regex metacharacter in the
                // pattern stays active.
                RenameTextBox_A.Text = System.Text.RegularExpressions.Regex.Replace(RenameTextBox_A.Text, @"^\(", @"\(");
            }
            else if (renamePattern.StartsWith(")"))
            {
                MessageBox.Show("後ろエラーカッコあり");
                RenameTextBox_A.Text = System.Text.RegularExpressions.Regex.Replace(RenameTextBox_A.Text, @"^\)", @"\)");
            }

            // The preview runs the user's pattern through Regex.Replace, so an invalid pattern
            // surfaces here.
            try
            {
                String EditMode = "ReplaceRenameMode";

                EditTypeText.Text = "置換リネーム";
                RenameStackPanel.Visibility = Visibility.Collapsed;
                EditButton_Group.Visibility = Visibility.Collapsed;
                RenameButtonGroup.Visibility = Visibility.Collapsed;
                FinalYes_Btn.Content = "置換リネーム";

                FileEdit_FinalYesNo_Func(ref EditMode);
            }
            catch
            {
                // The window is closed before the message appears, so the user sees the error over
                // the main window.
                CancelAndCloseWindow_Func();
                MessageBox.Show("リネーム対応外の文字が含まれています");
            }
        }

        /// <summary>
        /// Same two-step flow as the serial rename, with the text from RenameTextBox_A added after
        /// each base name.
        /// </summary>
        private void AddTailRename_Btn_Click(object sender, RoutedEventArgs e)
        {
            String EditMode = "LastStringRenameMode";

            EditTypeText.Text = "語尾リネーム";
            RenameStackPanel.Visibility = Visibility.Collapsed;
            EditButton_Group.Visibility = Visibility.Collapsed;
            RenameButtonGroup.Visibility = Visibility.Collapsed;
            FinalYes_Btn.Content = "語尾追加リネーム";

            FileEdit_FinalYesNo_Func(ref EditMode);
        }

        /// <summary>
        /// Same two-step flow, with the text added before each base name.
        /// </summary>
        private void AddHeadRename_Btn_Click(object sender, RoutedEventArgs e)
        {
            String EditMode = "FirstStringRenameMode";

            EditTypeText.Text = "語頭リネーム";
            RenameStackPanel.Visibility = Visibility.Collapsed;
            EditButton_Group.Visibility = Visibility.Collapsed;
            RenameButtonGroup.Visibility = Visibility.Collapsed;
            FinalYes_Btn.Content = "語頭追加リネーム";

            FileEdit_FinalYesNo_Func(ref EditMode);
        }
        /// <summary>
        /// Runs the operation chosen earlier by reading EditTypeText, which is set by the button
        /// handlers above, rather than keeping a mode field.
        /// </summary>
        public void FinalYes_Btn_Click(object sender, RoutedEventArgs e)
        {

            MainWindow RootForm = RootWindow;

            string testLabel = EditTypeText.Text;
            string EditMode = null;

            // Each rename branch shows its own completion message after FileEdit_Func, even when
            // some items failed and already showed an error.
            if (testLabel == "連番リネーム")
            {
               EditMode = "SerialNumberRenameMode";
               FileEdit_Func(ref EditMode);
               MessageBox.Show("連番リネーム完了しました");
                CancelAndCloseWindow_Func();
            }
            else if (testLabel == "置換リネーム")
            {
                EditMode = "ReplaceRenameMode";
                FileEdit_Func(ref EditMode);
                MessageBox.Show("置換リネーム完了しました");
                CancelAndCloseWindow_Func();
            }
            else if (testLabel == "語尾リネーム")
            {
                EditMode = "LastStringRenameMode";
                FileEdit_Func(ref EditMode);
                MessageBox.Show("語尾追加リネーム完了しました");
                CancelAndCloseWindow_Func();
            }
            else if (testLabel == "語頭リネーム")
            {
                EditMode = "FirstStringRenameMode";
                FileEdit_Func(ref EditMode);
                MessageBox.Show("語頭追加リネーム完了しました");
                CancelAndCloseWindow_Func();
            }
            else if (testLabel == "下記リストの元ファイルをすべて削除します")
            {
                // Delete asks once more before acting; only Yes runs DeleteMode.
                MessageBoxResult result = MessageBox.Show("本当に削除しますか？", "確認画面", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    RootForm.IsEnabled = true;
                    EditMode = "DeleteMode";
                    FileEdit_Func(ref EditMode);
                    Owner = RootForm;
                    this.Close();
                }
                else if (result == MessageBoxResult.No)
                {
                    System.Windows.MessageBox.Show("キャンセルしました");
                }
                // Runs after either answer, so even after a Yes that already closed the window the
                // main window is re-enabled and activated.
                CancelAndCloseWindow_Func();
            }
        }

        /// <summary>
        /// Builds the preview for the confirmation panel without touching the file system. It
        /// derives the new names the same way FileEdit_Func does, so any change to one naming rule
        /// must be made in both methods. Serial previews show only the new name, while the other
        /// renames show "old  →  new".
        /// </summary>
        public void FileEdit_FinalYesNo_Func(ref String EditMode)
        {
            FinalYesNo_Stack.Visibility = Visibility.Visible;
            // Cleared first so that running a preview twice does not add the entries twice.
            FainalResultList_Listbox.Items.Clear();

            MainWindow RootForm = RootWindow;

            // The destination TextBox is looked up as in FileEdit_Func, so a missing control
            // throws here even for modes that ignore the destination.
            string Target__Pass1 = RootForm.InText__p.Text;
            Target__Pass1 = System.Text.RegularExpressions.Regex.Replace(Target__Pass1, "____l_Image_l____", "____l_Pass_l____");
            TextBox gTarget_Pass_WaKu = (TextBox)RootForm.PictureWrap.FindName(Target__Pass1);
            string MoveOrCopy_FolderPass = gTarget_Pass_WaKu.Text;

            // Starts from the same item total as FileEdit_Func, so the serial numbers previewed
            // match those applied, assuming the list does not change between the two steps.
            String[] itemarray = RootForm.EditLocalFile_List.Items.Cast<String>().ToArray();
            double DoCount0_Max = itemarray.Length;
            double serialNumber = DoCount0_Max;
            

            foreach (var value in itemarray)
            {
                TextBox gTarget_Pass_Value = (TextBox)RootForm.PictureWrap.FindName(value);
                string GetRoot = Path.GetDirectoryName(gTarget_Pass_Value.Text);
                string GetFileAndExtension = Path.GetFileName(gTarget_Pass_Value.Text);
                string GetFile = Path.GetFileNameWithoutExtension(gTarget_Pass_Value.Text);
                string GetExtension = Path.GetExtension(gTarget_Pass_Value.Text);

                // Same padding rules as FileEdit_Func: with 12 items the first line reads "<old>
                // →  pic_12.jpg" when the box holds "pic".
                if (EditMode == "SerialNumberRenameMode")
                {
                    string SertCounter = null;
                    string GetCounter = "" + serialNumber;
                    if (DoCount0_Max < 100)
                    {
                        if (GetCounter.Length == 1)
                        {
                            SertCounter = ("_0" + GetCounter);
                        }
                        else if (GetCounter.Length == 2)
                        {
                            SertCounter = ("_" + GetCounter);
                        }
                    }
                    else if (DoCount0_Max < 1000)
                    {
                        if (GetCounter.Length == 1)
                        {
                            SertCounter = ("_00" + GetCounter);
                        }
                        else if (GetCounter.Length == 2)
                        {
                            SertCounter = ("_0" + GetCounter);
                        }
                        else if (GetCounter.Length == 3)
                        {
                            SertCounter = ("_" + GetCounter);
                        }
                    }
                    else if (DoCount0_Max >= 1000)
                    {
                        if (GetCounter.Length == 1)
                        {
                            SertCounter = ("_000" + GetCounter);
                        }
                        else if (GetCounter.Length == 2)
                        {
                            SertCounter = ("_00" + GetCounter);
                        }
                        else if (GetCounter.Length == 3)
                        {
                            SertCounter = ("_0" + GetCounter);
                        }
                        else if (GetCounter.Length == 4)
                        {
                            SertCounter = ("_" + GetCounter);
                        }
                    }
                    string NewLPPass = (RenameTextBox_A.Text + SertCounter + GetExtension);
                    FainalResultList_Listbox.Items.Add((GetFileAndExtension + "  →  " + NewLPPass));
                    serialNumber--;
                }
                else if (EditMode == "ReplaceRenameMode")
                {
                    // Runs the user's regex; an invalid pattern throws out of this method into
                    // ReplaceRename_Btn_Click's catch.
                    string OldBaseRootName = GetFileAndExtension;
                    string buGetRootName = System.Text.RegularExpressions.Regex.Replace(OldBaseRootName, RenameTextBox_A.Text, RenameTextBox_B.Text);


                    FainalResultList_Listbox.Items.Add((GetFileAndExtension + "  →  " + buGetRootName));
                }
                else if (EditMode == "LastStringRenameMode")
                {
                    string buGetRootName = GetFile + RenameTextBox_A.Text + GetExtension;

                    FainalResultList_Listbox.Items.Add((GetFileAndExtension + "  →  " + buGetRootName));
                }
                else if (EditMode == "FirstStringRenameMode")
                {
                    string buGetRootName = RenameTextBox_A.Text + GetFile + GetExtension;
                    FainalResultList_Listbox.Items.Add((GetFileAndExtension + "  →  " + buGetRootName));
                }
                else if (EditMode == "DeleteMode")
                {
                    // Set inside the loop, so an empty list shows no warning panel.
                    Warning_Stack.Visibility = Visibility.Visible;

                    FainalResultList_Listbox.Items.Add(gTarget_Pass_Value.Text ?? "");
                }
            }  
        }

        /// <summary>
        /// Creates an empty folder or .txt file beside the item in EditTargetPass_text, registers
        /// it with the main window, gives it a level of 2 and two timestamps, then scrolls to it.
        /// The name is cleaned in place and written back to RenameTextBox_A, so the user sees what
        /// will be used.
        /// </summary>
        public void NewItemInSameFolderCreate_Func(ref String CreateType)
        {
            string RenameTextBox_A_value = RenameTextBox_A.Text;
            // "(\s *)" matches one whitespace character followed by any number of spaces, so every
            // whitespace run is removed: "my file" becomes "myfile". The lines after it drop " | :
            // \ < >; * and ? are left in the name, and failures from them land in the catch below.
            RenameTextBox_A_value = System.Text.RegularExpressions.Regex.Replace(RenameTextBox_A_value, "(\\s *)", "");
            RenameTextBox_A_value = System.Text.RegularExpressions.Regex.Replace(RenameTextBox_A_value, "\"", "");
            RenameTextBox_A_value = System.Text.RegularExpressions.Regex.Replace(RenameTextBox_A_value, @"\|", "");
            RenameTextBox_A_value = System.Text.RegularExpressions.Regex.Replace(RenameTextBox_A_value, ":", "");
            RenameTextBox_A_value = System.Text.RegularExpressions.Regex.Replace(RenameTextBox_A_value, @"\\", "");
            RenameTextBox_A_value = System.Text.RegularExpressions.Regex.Replace(RenameTextBox_A_value, "<", "");
            RenameTextBox_A_value = System.Text.RegularExpressions.Regex.Replace(RenameTextBox_A_value, ">", "");
            RenameTextBox_A.Text = RenameTextBox_A_value;

            // The new item goes in the parent folder of the target path, not inside the target.
            string GetRoot = Path.GetDirectoryName(EditTargetPass_text.Text);
            string NewRootName = GetRoot + "\\" + RenameTextBox_A.Text;
            bool GetItemCheck = false;
            if (CreateType == "Folder")
            {
                
                // Lists only the top level of that folder, both files and folders, because a file
                // and a folder cannot share a name.
                IEnumerable<string> dirList = System.IO.Directory.EnumerateFileSystemEntries(
                GetRoot, "*", System.IO.SearchOption.TopDirectoryOnly);
                foreach (string dirItem in dirList)
                {
                    // Plain case-sensitive string equality of full paths, so it matches only when
                    // the existing entry's spelling is the same.
                    if (dirItem == NewRootName)
                    {
                        GetItemCheck = true;
                    }
                }
            }
            else if (CreateType == "Text")
            {
                // Text mode appends ".txt", so an empty name checks for a file literally named
                // ".txt". If one exists, the user gets the duplicate message instead of the
                // empty-name message.
                NewRootName = GetRoot + "\\" + RenameTextBox_A.Text + ".txt";
                IEnumerable<string> dirList = System.IO.Directory.EnumerateFileSystemEntries(
                GetRoot, "*", System.IO.SearchOption.TopDirectoryOnly);
                foreach (string dirItem in dirList)
                {
                    if (dirItem == NewRootName)
                    {
                        GetItemCheck = true;
                    }
                }
            }

            // The duplicate check comes before the empty-name check; an empty folder name gives
            // GetRoot plus a trailing backslash, which matches no entry, so it falls through to
            // the empty-name message.
            if (GetItemCheck)
            {
                MessageBox.Show("同名アイテムが存在します");
                return;
            }
            else
            {
                if (RenameTextBox_A.Text == "")
                {
                    MessageBox.Show("メイン枠に作成するアイテム名を入力してください");
                    return;
                }
                try
                {
                    MainWindow RootForm = RootWindow;
                    string AddType = "Folder";

                    if(CreateType == "Folder")
                    {
                        System.IO.Directory.CreateDirectory(
                        NewRootName);
                        AddType = "Folder";
                    }
                    else if(CreateType == "Text")
                    {
                        // StreamWriter creates the file, or empties an existing one, and Close
                        // releases it at once so the file stays empty and unlocked.
                        System.IO.StreamWriter NewTextFile = new StreamWriter(NewRootName);
                        AddType = "VoidText";
                        NewTextFile.Close();
                    }

                    string AddPass = NewRootName;
                    // The AddType value passed to AddOneItems_func is "Folder" or "VoidText",
                    // matching what was created.
                    RootForm.AddOneItems_func(ref AddType, ref AddPass);

                    /////////////////カラー変更ルーチン/////////////
                    string inxstr1 = RootForm.LoadPresetList.Text + "____l_GroupGrid_l____";
                    // The preset's group panel, title stack and title TextBox are found by
                    // preset-scoped names. tb1.Text then becomes the suffix of the Grid, Pass and
                    // Check control names used below.
                    WrapPanel wp1 = (WrapPanel)RootForm.PictureWrap.FindName(inxstr1);
                    string inxstr2 = RootForm.LoadPresetList.Text + "____l_TittleStack_l____";
                    StackPanel sp1 = (StackPanel)wp1.FindName(inxstr2);
                    string inxstr3 = RootForm.LoadPresetList.Text + "____l_TPtext_l____";
                    TextBox tb1 = (TextBox)sp1.FindName(inxstr3);

                    // The control name is built from the preset name, the Grid marker and
                    // tb1.Text, and is passed by ref with the new path to SetGridColort_func.
                    string ColorChangeName = RootForm.LoadPresetList.Text + "____l_Grid_l____" + tb1.Text;
                    string ColorChangePass = NewRootName;
                    RootForm.SetGridColort_func(ref ColorChangeName, ref ColorChangePass);

                    TextBox NewOrgPass_TextBox = (TextBox)wp1.FindName(RootForm.LoadPresetList.Text + "____l_Pass_l____" + tb1.Text);
                    CheckBox NewOrgCheckBox = (CheckBox)wp1.FindName(RootForm.LoadPresetList.Text + "____l_Check_l____" + tb1.Text);

                    string NameAutoName = RootForm.LoadPresetList.Text + "____l_Pass_l____" + tb1.Text;
                    RootForm.IndexNameAutoSetting_func(ref NameAutoName);

                    // setDayTime converts the current local time's default string form; the result
                    // is used twice below.
                    DateTime dt = DateTime.Now;
                    string FtInfo = MainWindow.DayTimeChange.setDayTime("" + dt);


                    string CheckBoxFileType = null;
                    if (CreateType == "Folder")
                    {
                        CheckBoxFileType = tb1.Text + ".Folder";
                    }
                    else if (CreateType == "Text")
                    {
                        CheckBoxFileType = tb1.Text + ".txt";
                    }
                    // The content is the type label, padding, the time twice, then "  2 000".
                    // FavCheck_Lv6_Click later rewrites the second-to-last token, the "2", and
                    // LPTime_ChangeWrite_Btn_Click rewrites the second timestamp, so the layout
                    // must keep this token order.
                    NewOrgCheckBox.Content = CheckBoxFileType + "                    " + FtInfo + " " + FtInfo + "  2 000";




                    //////////////////スクロールルーチン///////////////////
                    string nowLayoutmode = RootForm.LayoutScaleEdit_txt.Text;
                    // Two separate checks on the layout text's leading word; text starting with
                    // neither prefix leaves the view as it is.
                    if (nowLayoutmode.StartsWith("通常 "))
                    {
                        RootForm.PictureDock.ScrollToEnd();
                    }
                    // LocalPreset_LayoutEdit_func is called twice in a row with "Reverse".
                    if (nowLayoutmode.StartsWith("反転 "))
                    {
                        String Reverse_value = "Reverse";
                        RootForm.LocalPreset_LayoutEdit_func(ref Reverse_value);
                        RootForm.LocalPreset_LayoutEdit_func(ref Reverse_value);
                    }

                    System.Windows.MessageBox.Show("作成完了しました");
                }
                catch
                {
                    System.Windows.MessageBox.Show("作成失敗しました、 * や ? 文字はファイル名には使えません");
                }
            }

            
        }

        /// <summary>
        /// In multi-show mode the preset owning the target is selected first, so the new item is
        /// added to that preset. The preset name is the control name with the marker and trailing
        /// digits removed: "Foo____l_Pass_l____12" becomes "Foo____l_Image_l____12", then
        /// "Foo____l_Image_l____", then "Foo".
        /// </summary>
        public void NewFolderCreate_Click(object sender, RoutedEventArgs e)
        {
            MainWindow RootForm = RootWindow;
            string OverN = System.Text.RegularExpressions.Regex.Replace(EditTargetPass_WaKu.Text, "____l_Pass_l____", "____l_Image_l____");
            if (RootForm.MultiShowMode.IsChecked == true)
            {
                // Only trailing digits are removed, so a suffix that does not end in digits leaves
                // extra text in the derived preset name.
                string buOverN = System.Text.RegularExpressions.Regex.Replace(OverN, @"(\d*$)", "");
                string opN = System.Text.RegularExpressions.Regex.Replace(buOverN, "____l_Image_l____", "");
                RootForm.LoadPresetList.Text = "" + opN;
                RootForm.Edit_ManyLPpreset_Select.Text = "" + opN;
                RootForm.OptimizationLocalPreset_Light();
            }


            String g = "Folder";
            NewItemInSameFolderCreate_Func(ref g);
        }

        /// <summary>
        /// Same preset selection as NewFolderCreate_Click, then creation in Text mode.
        /// </summary>
        private void NewTextFileCreate_Click(object sender, RoutedEventArgs e)
        {
            MainWindow RootForm = RootWindow;
            string OverN = System.Text.RegularExpressions.Regex.Replace(EditTargetPass_WaKu.Text, "____l_Pass_l____", "____l_Image_l____");
            if (RootForm.MultiShowMode.IsChecked == true)
            {
                string buOverN = System.Text.RegularExpressions.Regex.Replace(OverN, @"(\d*$)", "");
                string opN = System.Text.RegularExpressions.Regex.Replace(buOverN, "____l_Image_l____", "");
                RootForm.LoadPresetList.Text = "" + opN;
                RootForm.Edit_ManyLPpreset_Select.Text = "" + opN;
                RootForm.OptimizationLocalPreset_Light();
            }
            String g = "Text";
            NewItemInSameFolderCreate_Func(ref g);
        }

        /// <summary>
        /// Renames the one item in EditTargetPass_text to RenameTextBox_A plus its old extension,
        /// in the same folder, and moves its thumbnail. In multi-show mode it first selects the
        /// item's preset, as the create handlers do.
        /// </summary>
        private void SingleItemRename_Click(object sender, RoutedEventArgs e)
        {
            MainWindow RootForm = RootWindow;
            string OverN = System.Text.RegularExpressions.Regex.Replace(EditTargetPass_WaKu.Text, "____l_Pass_l____", "____l_Image_l____");
            if (RootForm.MultiShowMode.IsChecked == true)
            {
                string buOverN = System.Text.RegularExpressions.Regex.Replace(OverN, @"(\d*$)", "");
                string opN = System.Text.RegularExpressions.Regex.Replace(buOverN, "____l_Image_l____", "");
                RootForm.LoadPresetList.Text = "" + opN;
                RootForm.Edit_ManyLPpreset_Select.Text = "" + opN;
                RootForm.OptimizationLocalPreset_Light();
            }


            // The path comes from EditTargetPass_text, while the thumbnail key below comes from
            // the item's TextBox in PictureWrap; both are expected to hold the same path.
            string oldPath = EditTargetPass_text.Text;
            string GetRoot = Path.GetDirectoryName(oldPath);
            string GetExtension = Path.GetExtension(oldPath);
            bool isFolder = System.IO.Directory.Exists(oldPath);
            // The extension is kept: "a.jpg" renamed to "b" becomes "b.jpg". With an empty name
            // the target is just ".jpg", which can hit the duplicate check before the empty-name
            // check.
            string NewLPPass = (GetRoot + "\\" + RenameTextBox_A.Text + GetExtension);


            // FindName returns null when the name is not in PictureWrap, and the setMeta call
            // below then throws into the catch after the rename has already happened.
            TextBox gTarget_Pass_Value = (TextBox)RootForm.PictureWrap.FindName(EditTargetPass_WaKu.Text);
            bool GetItemCheck = false;
            if (isFolder)
            {
                IEnumerable<string> dirList = System.IO.Directory.EnumerateFileSystemEntries(
                GetRoot, "*", System.IO.SearchOption.TopDirectoryOnly);
                foreach (string dirItem in dirList)
                {
                    if (dirItem == NewLPPass)
                    {
                        GetItemCheck = true;
                    }
                }
            }
            else if (!isFolder)
            {
                IEnumerable<string> dirList = System.IO.Directory.EnumerateFileSystemEntries(
                GetRoot, "*", System.IO.SearchOption.TopDirectoryOnly);
                foreach (string dirItem in dirList)
                {
                    if (dirItem == NewLPPass)
                    {
                        GetItemCheck = true;
                    }
                }
            }



            // Same check order as NewItemInSameFolderCreate_Func: an existing name stops the
            // rename before the empty-name check is reached.
            if (GetItemCheck)
            {
                MessageBox.Show("同名アイテムが存在します");
                return;
            }
            else
            {
                if (RenameTextBox_A.Text == "")
                {
                    MessageBox.Show("メイン枠に作成するアイテム名を入力してください");
                    return;
                }
                try
                {
                    if (!isFolder)
                    {
                        System.IO.File.Move(oldPath, NewLPPass);
                    }
                    else if (isFolder)
                    {
                        System.IO.Directory.Move(oldPath, NewLPPass);
                    }

                    // As in FileEdit_Func, the old thumbnail key must be taken before the
                    // TextBox's Text is replaced on the next lines.
                    string set_Meta = MainWindow.MetaChange_Lt.setMeta(gTarget_Pass_Value.Text);
                    string curDir = Environment.CurrentDirectory;
                    string MyPresetPass = "" + curDir + "\\MM\\SamP";
                    string LP_Name = "\\" + RootForm.LoadPresetList.Text + "\\";
                    string MetaSamp_PassCH = "" + MyPresetPass + LP_Name + set_Meta + ".jpg";
                    gTarget_Pass_Value.Text = NewLPPass;
                    string set_Meta_2 = MainWindow.MetaChange_Lt.setMeta(NewLPPass);
                    string MetaSamp_Pass2_Folder = "" + MyPresetPass + LP_Name + set_Meta_2 + ".jpg";
                    // If this thumbnail move throws, the item is already renamed and its TextBox
                    // updated, but the catch shows the creation-failure message.
                    System.IO.File.Move(MetaSamp_PassCH, MetaSamp_Pass2_Folder);


                    System.Windows.MessageBox.Show("リネーム完了しました");
                }
                catch
                {
                    System.Windows.MessageBox.Show("作成失敗しました、 * や ? 文字はファイル名には使えません");
                }
            }
        }












        /// <summary>
        /// Shared Click handler for the six level checkboxes, told apart by the sender's Name. It
        /// makes them act as a single-choice group, tints the item's text and path boxes, and
        /// writes the level into the item's checkbox content. A sender name matching none of them
        /// changes no tint but still writes level 2.
        /// </summary>
        private void FavCheck_Lv6_Click(object sender, RoutedEventArgs e)
        {
            MainWindow gMW = RootWindow;
            // The cast assumes the handler is wired only to CheckBoxes; any other sender throws.
            CheckBox sd = (CheckBox)sender;
            string ComName = sd.Name;

            Regex r = new Regex(@"(\S*$)", RegexOptions.IgnoreCase);

            // In multi-show mode the item's preset is selected first, using the same name
            // derivation as NewFolderCreate_Click.
            string OverN = System.Text.RegularExpressions.Regex.Replace(EditTargetPass_WaKu.Text, "____l_Pass_l____", "____l_Image_l____");
            if (gMW.MultiShowMode.IsChecked == true)
            {
                string buOverN = System.Text.RegularExpressions.Regex.Replace(OverN, @"(\d*$)", "");
                string opN = System.Text.RegularExpressions.Regex.Replace(buOverN, "____l_Image_l____", "");
                gMW.LoadPresetList.Text = "" + opN;
                gMW.Edit_ManyLPpreset_Select.Text = "" + opN;
                gMW.OptimizationLocalPreset_Light();
            }

            // The Check and Text control names are derived from the Pass TextBox name by marker
            // swap, so all three must share one suffix.
            string tagt_Ck = System.Text.RegularExpressions.Regex.Replace(EditTargetPass_WaKu.Text, "____l_Pass_l____", "____l_Check_l____");
            string tagt_tx = System.Text.RegularExpressions.Regex.Replace(EditTargetPass_WaKu.Text, "____l_Pass_l____", "____l_Text_l____");
            CheckBox t_Ck = (CheckBox)gMW.PictureWrap.FindName(tagt_Ck);
            TextBox t_tx = (TextBox)gMW.PictureWrap.FindName(tagt_tx);
            TextBox t_p = (TextBox)gMW.PictureWrap.FindName(EditTargetPass_WaKu.Text);

            // Stays 2 unless one of the names below matches.
            int Fav_num = 2;
            // Each branch sets its own box and clears the other five by hand, since the boxes are
            // not grouped any other way.
            if (ComName == "FavCheck_Lv6")
            {
                FavCheck_Lv6.IsChecked = true;
                FavCheck_Lv5.IsChecked = false;
                FavCheck_Lv4.IsChecked = false;
                FavCheck_Lv3.IsChecked = false;
                FavCheck_Lv2.IsChecked = false;
                FavCheck_Lv7.IsChecked = false;

                t_tx.Background = System.Windows.Media.Brushes.Pink;
                t_p.Background = System.Windows.Media.Brushes.Pink;
                Fav_num = 6;
            }
            if (ComName == "FavCheck_Lv5")
            {
                FavCheck_Lv6.IsChecked = false;
                FavCheck_Lv5.IsChecked = true;
                FavCheck_Lv4.IsChecked = false;
                FavCheck_Lv3.IsChecked = false;
                FavCheck_Lv2.IsChecked = false;
                FavCheck_Lv7.IsChecked = false;

                // ColorTranslator parses the hex string into a System.Drawing.Color. Its A, R, G
                // and B channels are then copied into a WPF Color, because WPF brushes do not
                // accept System.Drawing colors. Each box gets its own brush.
                System.Drawing.Color gargb_1 = ColorTranslator.FromHtml("#FFFFD6A6");
                t_tx.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(gargb_1.A, gargb_1.R, gargb_1.G, gargb_1.B));
                t_p.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(gargb_1.A, gargb_1.R, gargb_1.G, gargb_1.B));

                Fav_num = 5;
            }
            if (ComName == "FavCheck_Lv4")
            {
                FavCheck_Lv6.IsChecked = false;
                FavCheck_Lv5.IsChecked = false;
                FavCheck_Lv4.IsChecked = true;
                FavCheck_Lv3.IsChecked = false;
                FavCheck_Lv2.IsChecked = false;
                FavCheck_Lv7.IsChecked = false;

                System.Drawing.Color gargb_1 = ColorTranslator.FromHtml("#FFFFFFA4");
                t_tx.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(gargb_1.A, gargb_1.R, gargb_1.G, gargb_1.B));
                t_p.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(gargb_1.A, gargb_1.R, gargb_1.G, gargb_1.B));
                Fav_num = 4;
            }
            if (ComName == "FavCheck_Lv3")
            {
                FavCheck_Lv6.IsChecked = false;
                FavCheck_Lv5.IsChecked = false;
                FavCheck_Lv4.IsChecked = false;
                FavCheck_Lv3.IsChecked = true;
                FavCheck_Lv2.IsChecked = false;
                FavCheck_Lv7.IsChecked = false;

                System.Drawing.Color gargb_1 = ColorTranslator.FromHtml("#FFC3FFCB");
                t_tx.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(gargb_1.A, gargb_1.R, gargb_1.G, gargb_1.B));
                t_p.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(gargb_1.A, gargb_1.R, gargb_1.G, gargb_1.B));
                Fav_num = 3;
            }
            if (ComName == "FavCheck_Lv2")
            {
                FavCheck_Lv6.IsChecked = false;
                FavCheck_Lv5.IsChecked = false;
                FavCheck_Lv4.IsChecked = false;
                FavCheck_Lv3.IsChecked = false;
                FavCheck_Lv2.IsChecked = true;
                FavCheck_Lv7.IsChecked = false;

                // Level 2 resets both boxes to white, the same look as a newly created item.
                t_tx.Background = System.Windows.Media.Brushes.White;
                t_p.Background = System.Windows.Media.Brushes.White;
                Fav_num = 2;
            }
            if (ComName == "FavCheck_Lv7")
            {
                FavCheck_Lv6.IsChecked = false;
                FavCheck_Lv5.IsChecked = false;
                FavCheck_Lv4.IsChecked = false;
                FavCheck_Lv3.IsChecked = false;
                FavCheck_Lv2.IsChecked = false;
                FavCheck_Lv7.IsChecked = true;

                System.Drawing.Color gargb_1 = ColorTranslator.FromHtml("#FFC3D6FF");
                t_tx.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(gargb_1.A, gargb_1.R, gargb_1.G, gargb_1.B));
                t_p.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(gargb_1.A, gargb_1.R, gargb_1.G, gargb_1.B));
                Fav_num = 7;
            }

            // Content is read from the item's Check control; FindName returns null for a missing
            // name, and this line then throws, since this handler has no try.
            String ComContent = "" + t_Ck.Content;

            // "(\S*$)" finds the first spot where a non-space run reaches the end of the text,
            // which is the last token. In "x.jpg  T T  2 000" it captures "000".
            Match m = r.Match(ComContent);
            // Two rounds of removing the last token and then trailing space drop the last two
            // tokens: "x.jpg  T T  2 000" becomes "x.jpg  T T".
            ComContent = System.Text.RegularExpressions.Regex.Replace(ComContent, @"(\S*$)", "");
            ComContent = System.Text.RegularExpressions.Regex.Replace(ComContent, @"(\s*$)", "");
            ComContent = System.Text.RegularExpressions.Regex.Replace(ComContent, @"(\S*$)", "");
            ComContent = System.Text.RegularExpressions.Regex.Replace(ComContent, @"(\s*$)", "");
            // The old second-to-last token is replaced by the level and the last token is put
            // back: choosing level 5 turns "... 2 000" into "... 5 000".
            t_Ck.Content = ComContent + " " + Fav_num + " " + m;

            gMW.NOT_SAVE_PRESET();
        }

        /// <summary>
        /// After a Yes/No confirmation, replaces the second timestamp in the item's checkbox
        /// content with one built from the six time boxes, keeping the level and last token. The
        /// new value is also shown in NowLPcreatedata_Txt. No answered with No shows a cancel
        /// notice and changes nothing.
        /// </summary>
        private void LPTime_ChangeWrite_Btn_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("強制的にLP作成日時を設定します、LP作成日時ソート時に並びをコントロールするときに使用します", "確認画面", MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                MainWindow RootForm = RootWindow;



                // Same last-token pattern as FavCheck_Lv6_Click.
                Regex r = new Regex(@"(\S*$)", RegexOptions.IgnoreCase);

                string OverN = System.Text.RegularExpressions.Regex.Replace(EditTargetPass_WaKu.Text, "____l_Pass_l____", "____l_Image_l____");
                if (RootForm.MultiShowMode.IsChecked == true)
                {
                    string buOverN = System.Text.RegularExpressions.Regex.Replace(OverN, @"(\d*$)", "");
                    string opN = System.Text.RegularExpressions.Regex.Replace(buOverN, "____l_Image_l____", "");
                    RootForm.LoadPresetList.Text = "" + opN;
                    RootForm.Edit_ManyLPpreset_Select.Text = "" + opN;
                    RootForm.OptimizationLocalPreset_Light();
                }

                // Only the Check control is needed here; its name comes from the Pass name by
                // marker swap.
                string tagt_Ck = System.Text.RegularExpressions.Regex.Replace(EditTargetPass_WaKu.Text, "____l_Pass_l____", "____l_Check_l____");
                CheckBox t_Ck = (CheckBox)RootForm.PictureWrap.FindName(tagt_Ck);

                String copytmpContent = "" + t_Ck.Content;


                // m takes the last token and m1, after it is stripped, the new last token. In
                // "x.jpg  T1 T2  2 000" those are "000" and "2".
                Match m = r.Match(copytmpContent);
                copytmpContent = System.Text.RegularExpressions.Regex.Replace(copytmpContent, @"(\S*$)", "");
                copytmpContent = System.Text.RegularExpressions.Regex.Replace(copytmpContent, @"(\s*$)", "");
                Match m1 = r.Match(copytmpContent);
                copytmpContent = System.Text.RegularExpressions.Regex.Replace(copytmpContent, @"(\S*$)", "");
                copytmpContent = System.Text.RegularExpressions.Regex.Replace(copytmpContent, @"(\s*$)", "");
                // The third removal drops T2 but keeps the space before it, so the text ends
                // "x.jpg  T1 " and the new time attaches after that single space.
                copytmpContent = System.Text.RegularExpressions.Regex.Replace(copytmpContent, @"(\S*$)", "");



                // The six boxes are used as typed, with no range or number check.
                string YYYY = LPTime_Year_Txt.Text;
                string MM = LPTime_Month_Txt.Text;
                string DD = LPTime_Days_Txt.Text;
                string h = LPTime_Hour_Txt.Text;
                string minute = LPTime_Minute_Txt.Text;
                string s = LPTime_Second_Txt.Text;

                // The pieces are joined with fixed separators and Japanese unit characters and no
                // spaces. A box containing a space would add tokens, and the token-based rewrites
                // in this window would then pick the wrong parts.
                string ChangeTime = YYYY + "/" + MM + "/" + DD + "_" + h + "時" + minute + "分" + s + ".秒";

                // The result keeps the level and last token in their old order: "x.jpg  T1 <new
                // time> 2 000".
                string newTime = copytmpContent + ChangeTime + " " + m1 + " " + m;
                NowLPcreatedata_Txt.Text = ChangeTime;

                // The rewritten content replaces the old one directly; NOT_SAVE_PRESET is called
                // next, just as after a level change.
                t_Ck.Content = newTime;

                RootForm.NOT_SAVE_PRESET();

                MessageBox.Show("書き換え完了しました");
            }
            else if (result == MessageBoxResult.No)
            {
                MessageBox.Show("キャンセルします");
            }


        }
    }
}
