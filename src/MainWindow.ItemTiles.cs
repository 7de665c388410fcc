/*
 * Builds, thumbnails, clicks and removes the item tiles of the loaded preset, and saves tag lists.
 * Every tile control is named preset name + "____l_" + part + "_l____" + number, and the code
 * finds controls again only through FindName with these names. So LoadPicMicro registers each
 * name, and DeleteItems unregisters it. Each tile also has an entry in three hidden list boxes at
 * position number − 1, and the TPtext box holds the current tile count. CreateThumb writes a
 * square JPEG and then calls AttcthThumnail, which reloads it into the tile's Image.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Pix_Lunch
{
    public partial class MainWindow
    {
        /// <summary>
        /// 読込中のLP(LoadPresetList.Text)に1アイテム分のタイルを作る。番号は現在のファイル総数+1。
        /// check は "True/False" と20個の空白の後ろにファイル日時・作成日時・評価・フラグが続く(後ろは無くてもよい)。
        /// </summary>
        private void LoadPicMicro(ref string pass, ref string thumb, ref string index, ref string check, ref int group, ref string mode)
        {
            string PresetName = LoadPresetList.Text;
            WrapPanel PicWrap = (WrapPanel)PictureWrap.FindName(PresetName + "____l_PicWrap_l____");
            TextBox TPtext = (TextBox)PictureWrap.FindName(PresetName + "____l_TPtext_l____");
            TextBox GTPtext = (TextBox)PictureWrap.FindName(PresetName + "____l_GTPtext_l____");
            // The new tile number is the stored count plus one, so tiles are numbered 1..n in the
            // order they are added; a non-numeric TPtext throws here.
            int Num = int.Parse(TPtext.Text) + 1;

            //タイル部品
            var ItemGrid = new WrapPanel { Name = PresetName + "____l_Grid_l____" + Num, Width = 170, Height = 216, Margin = new Thickness(6, 8, 0, 0) };
            var ItemImage = new Image { Name = PresetName + "____l_Image_l____" + Num, Width = 150, Height = 150, Margin = new Thickness(10, 0, 0, 0) };
            var ItemCheck = new CheckBox { Name = PresetName + "____l_Check_l____" + Num, Width = 110, Height = 22, VerticalContentAlignment = VerticalAlignment.Center };
            var ItemGcombo = new ComboBox { Name = PresetName + "____l_Gcombo_l____" + Num, Width = 50, Height = 22 };
            var ItemPass = new TextBox { Name = PresetName + "____l_Pass_l____" + Num, Text = pass, Width = 126, Height = 22, TextWrapping = TextWrapping.NoWrap };
            var ItemButtonA = new Button { Name = PresetName + "____l_ButtonA_l____" + Num, Width = 40, Height = 22 };
            var ItemText = new TextBox { Name = PresetName + "____l_Text_l____" + Num, Text = index, Width = 150, Height = 20, TextWrapping = TextWrapping.NoWrap };

            //グループ番号の選択肢は1～グループ総数
            for (int GroupNum = 1; GroupNum <= int.Parse(GTPtext.Text); GroupNum++)
            {
                // The group choices are the numbers 1 to the value in GTPtext; if that value is 0
                // or less, the combo stays empty.
                ItemGcombo.Items.Add(GroupNum);
            }
            ItemGcombo.Text = group + "";

            //ロック状態と、番号＋拡張子＋20空白＋残りのキャプション
            string CheckState = Regex.Match(check, @"(^\S*)").Value;
            // The first run of non-space characters is the lock state, and the tail is everything
            // after that token and the spaces that follow it; for "True" alone the tail is "",
            // which marks a new item below.
            string CheckTail = Regex.Replace(check, @"(^\S*)(\s*)", "");
            ItemCheck.IsChecked = (CheckState == "True");
            // Whitespace is stripped from the extension; "" (no extension) or "." alone is shorter
            // than 2 characters and becomes ".File".
            string Extension = Directory.Exists(pass) ? ".Folder" : Regex.Replace(Path.GetExtension(pass), @"\s", "");
            if (Extension.Length < 2) { Extension = ".File"; }
            // Pads to three digits: 7 becomes "007", 42 becomes "042", and 123 stays "123".
            string NumText = (Num < 10) ? "00" + Num : (Num < 100) ? "0" + Num : Num + "";
            ItemCheck.Content = NumText + Extension + (CheckTail == "" ? "" : "                    " + CheckTail);

            //評価(キャプションの後ろから2番目)でPassとメモの背景色を変える
            string Fav = Regex.Match(CheckTail, @"(\S*)\s+\S*$").Groups[1].Value;
            string FavColor = (Fav == "6") ? "#FFFFC0CB" : (Fav == "5") ? "#FFFFD6A6" : (Fav == "4") ? "#FFFFFFA4" : (Fav == "3") ? "#FFC3FFCB" : (Fav == "7") ? "#FFC3D6FF" : "#FFFFFFFF";
            ItemPass.Background = (Brush)new BrushConverter().ConvertFromString(FavColor);
            ItemText.Background = ItemPass.Background;

            //配置と名前登録
            PicWrap.Children.Add(ItemGrid);
            // Registering the name lets the later FindName lookups by name find this tile; the
            // same goes for each part in the loop below.
            PicWrap.RegisterName(ItemGrid.Name, ItemGrid);
            foreach (FrameworkElement ItemParts in new FrameworkElement[] { ItemImage, ItemCheck, ItemGcombo, ItemPass, ItemButtonA, ItemText })
            {
                ItemGrid.Children.Add(ItemParts);
                ItemGrid.RegisterName(ItemParts.Name, ItemParts);
            }

            //非表示リストに追記
            ((ListBox)PictureWrap.FindName(PresetName + "____l_ListPass_l____")).Items.Add(pass);
            ((ListBox)PictureWrap.FindName(PresetName + "____l_ListIndex_l____")).Items.Add(index);
            ((ListBox)PictureWrap.FindName(PresetName + "____l_ListCheck_l____")).Items.Add(ItemCheck.IsChecked + "");

            // The count is updated only after the hidden lists have grown, so the list position of
            // this tile is Num − 1, which DeleteItems depends on.
            TPtext.Text = Num + "";
            TotalItemCount.Text = Num + "";

            //新規アイテムは日付などを付けたキャプションにする
            string CheckName = ItemCheck.Name;
            string PassName = ItemPass.Name;
            string GridName = ItemGrid.Name;
            // An empty tail means no stored dates or rating, so a fresh caption is generated for a
            // new item.
            if (CheckTail == "")
            {
                string NewType = "New";
                NewCreate_LpContentTextWrite_func(ref CheckName, ref PassName, ref GridName, ref NewType);
            }

            // thumb is appended directly to the current directory, so it must carry its own
            // leading separator.
            string ThumbPass = System.Environment.CurrentDirectory + thumb;
            string ImageName = ItemImage.Name;
            string AttachMode = "All";
            AttcthThumnail(ref ThumbPass, ref ImageName, ref AttachMode);
            SetGridColort_func(ref GridName, ref pass);

            //イベント登録(書き戻しは作成後に登録する)
            ItemCheck.Click += CheckClick_func;
            // Handlers are attached last, so the Text values set while building the tile do not
            // raise ChangePassText or ChangeIndexText.
            ItemImage.MouseRightButtonUp += Image_RightClick;
            ItemImage.PreviewMouseLeftButtonUp += LPitemImage_LeftClick_func;
            ItemPass.MouseDoubleClick += InPassText;
            ItemPass.TextChanged += ChangePassText;
            ItemText.MouseDoubleClick += InIndexText;
            ItemText.LostFocus += OutIndexText;
            ItemText.TextChanged += ChangeIndexText;
        }

        //タイル画像の左クリック、Ctrlを押していれば選択、それ以外は通常クリック
        private void LPitemImage_LeftClick_func(object sender, MouseButtonEventArgs e)
        {
            string ImageName = ((Image)sender).Name;
            // The bitmask test also accepts Ctrl held together with other modifiers, such as
            // Ctrl+Shift.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                CtrlLeftClickCode_Func(ref ImageName);
            }
            else
            {
                NomalLeftClickCode_Func(ref ImageName);
            }
        }

        /// <summary>
        /// アイテムの正方形サムネイルを MM\SamP\(LP名)\(メタ名).jpg に作り、タイルの画像に貼る。
        /// "Only" はタイル自身のメタ名(OwnMetaName)に保存し、パスは変えない。
        /// </summary>
        private void CreateThumb(ref string SourcePass, ref string MetaName, ref string ButtonName, ref string ImageMode, ref string OwnMetaName, ref string UpDateType)
        {
            string LocalDirectory = System.Environment.CurrentDirectory;
            // "Only" writes the JPEG under the tile's own meta name instead of MetaName.
            string SaveName = (ImageMode == "Only") ? OwnMetaName : MetaName;
            string SavePass = LocalDirectory + @"\MM\SamP\" + LoadPresetList.Text + @"\" + SaveName + ".jpg";
            string[] PictureExtension = { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };

            //フォルダは名前順で最初の画像、無ければ空フォルダ画像
            string PictureFile = SourcePass;
            string IconName = null;
            if (Directory.Exists(SourcePass))
            {
                // Picks the first file with an image extension after sorting by full path; an
                // unreadable folder counts as having no image.
                try { PictureFile = Directory.GetFiles(SourcePass).OrderBy(f => f).FirstOrDefault(f => PictureExtension.Contains(Path.GetExtension(f).ToLower())); }
                catch (Exception) { PictureFile = null; }
                if (PictureFile == null) { IconName = "VoidFolder.jpg"; }
            }
            else if (!File.Exists(SourcePass)) { IconName = "NotFound.jpg"; }
            else if (Path.GetExtension(SourcePass).ToLower() == ".txt") { IconName = "voidText.jpg"; }
            else if (!PictureExtension.Contains(Path.GetExtension(SourcePass).ToLower())) { IconName = "NoData.jpg"; }

            if (IconName == null)
            {
                try
                {
                    // Reading all the bytes into memory, with OnLoad caching, means the source
                    // file is not held open after decoding, so the stream can be closed at once.
                    var PictureStream = new MemoryStream(File.ReadAllBytes(PictureFile));
                    BitmapFrame PictureFrame = BitmapFrame.Create(PictureStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                    PictureStream.Close();
                    int Width = PictureFrame.PixelWidth;
                    int Height = PictureFrame.PixelHeight;
                    // The crop is the largest centred-or-offset square: for 400×300, Side is 300.
                    int Side = Math.Min(Width, Height);

                    //切り取り位置 上(左)/中央/下(右)、それ以外はクリップボード貼付けと同じ位置
                    int CropX = 0;
                    int CropY = 0;
                    string Position = CreateThumb_PosSet_comboGL.Text;
                    // For 400×300, "中央" gives CropX 50 and CropY 0; "下" gives CropX 100.
                    if (Position == "中央") { CropX = (Width - Side) / 2; CropY = (Height - Side) / 2; }
                    else if (Position == "下") { CropX = Width - Side; CropY = Height - Side; }
                    else if (Position != "上")
                    {
                        // Other settings shift slightly off the top or left edge: 300×800 gives
                        // CropY = min(37, 500) = 37, and 800×300 gives CropX = min(75, 500) = 75;
                        // a square image gets offset 0.
                        if (Height > Width) { CropY = Math.Min(Width / 8, Height - Side); }
                        else { CropX = Math.Min(Height / 4, Width - Side); }
                    }
                    var Cropped = new CroppedBitmap(PictureFrame, new Int32Rect(CropX, CropY, Side, Side));

                    //一辺300以下に縮小
                    double Scale = (Side > 300) ? 300.0 / Side : 1.0;
                    var Scaled = new TransformedBitmap(Cropped, new ScaleTransform(Scale, Scale));
                    // The slider value is floored and clamped to the encoder's range of 1–100.
                    var Encoder = new JpegBitmapEncoder { QualityLevel = Math.Max(1, Math.Min(100, (int)Math.Floor(JpgRenderQset.Value))) };
                    Encoder.Frames.Add(BitmapFrame.Create(Scaled));
                    using (var SaveStream = new FileStream(SavePass, FileMode.Create))
                    {
                        Encoder.Save(SaveStream);
                    }
                }
                catch (Exception)
                {
                    // Any decode, crop or write failure falls back to the NoData icon.
                    IconName = "NoData.jpg";
                }
            }
            if (IconName != null)
            {
                // The icon overwrites any earlier thumbnail, so a tile whose source went missing
                // shows the icon rather than a stale image.
                File.Copy(LocalDirectory + @"\@SystemIcon\" + IconName, SavePass, true);
            }

            // The tile number is kept by swapping only the part marker in the button's name.
            string ImageName = Regex.Replace(ButtonName, "____l_ButtonA_l____", "____l_Image_l____");
            string AttachMode = "All";
            AttcthThumnail(ref SavePass, ref ImageName, ref AttachMode);

            //"All" はタイルのパスと色も元ファイルに合わせる
            string PassName = Regex.Replace(ButtonName, "____l_ButtonA_l____", "____l_Pass_l____");
            if (ImageMode == "All")
            {
                ((TextBox)PictureWrap.FindName(PassName)).Text = SourcePass;
                string GridName = Regex.Replace(ButtonName, "____l_ButtonA_l____", "____l_Grid_l____");
                SetGridColort_func(ref GridName, ref SourcePass);
            }

            //自動テキスト入力：メモにファイル名を入れてサムネイルに書き込む
            if (AutoTextInput_check.IsChecked == true)
            {
                string LogoType = "Index";
                // The index is filled in first, so the image write that follows can use it.
                IndexNameAutoSetting_func(ref PassName);
                IndexNameImageWrite_Func(ref PassName, ref LogoType);
            }
        }

        //jpgをファイルを掴まずに読み込んで画像に貼る、無ければNotFound画像
        private void AttcthThumnail(ref string jpgPath, ref string imageName, ref string mode)
        {
            // A missing JPEG falls back to the NotFound icon; if that icon is missing too,
            // ReadAllBytes throws.
            string LoadPass = File.Exists(jpgPath) ? jpgPath : System.Environment.CurrentDirectory + @"\@SystemIcon\NotFound.jpg";
            var ThumbStream = new MemoryStream(File.ReadAllBytes(LoadPass));
            // The bitmap is built before the stream is closed.
            var ThumbBitmap = new WriteableBitmap(BitmapFrame.Create(ThumbStream));
            ThumbStream.Close();
            ((Image)PictureWrap.FindName(imageName)).Source = ThumbBitmap;
        }

        /// <summary>
        /// LPの LastIndex 番のタイルを部品ごと外して名前登録を解除し、非表示リストからも除く。
        /// サムネイルのjpgは残す。タイルが無ければ何もしない。
        /// </summary>
        private void DeleteItems(ref string PresetName, ref int LastIndex, ref string Mode)
        {
            WrapPanel ItemGrid = (WrapPanel)PictureWrap.FindName(PresetName + "____l_Grid_l____" + LastIndex);
            // A missing tile returns early, so calling this for a number with no tile is harmless.
            if (ItemGrid == null) { return; }
            ((Image)PictureWrap.FindName(PresetName + "____l_Image_l____" + LastIndex)).Source = null;
            foreach (string Parts in new string[] { "Image", "Check", "Gcombo", "Pass", "ButtonA", "Text" })
            {
                FrameworkElement ItemParts = (FrameworkElement)PictureWrap.FindName(PresetName + "____l_" + Parts + "_l____" + LastIndex);
                ItemGrid.Children.Remove(ItemParts);
                this.UnregisterName(ItemParts.Name);
            }
            ((WrapPanel)PictureWrap.FindName(PresetName + "____l_PicWrap_l____")).Children.Remove(ItemGrid);
            this.UnregisterName(ItemGrid.Name);

            foreach (string HideList in new string[] { "ListPass", "ListIndex", "ListCheck" })
            {
                ((ListBox)PictureWrap.FindName(PresetName + "____l_" + HideList + "_l____")).Items.RemoveAt(LastIndex - 1);
            }
        }

        //LPのアイテムタイルを全部外す(LP自体の部品は呼び出し元が外す)
        private void QuickALLDelete_func(string PresetName)
        {
            string DeleteMode = "One";
            // Deletes from the highest number down, so each RemoveAt takes the last entry of the
            // hidden lists.
            int LastIndex = int.Parse(((TextBox)PictureWrap.FindName(PresetName + "____l_TPtext_l____")).Text);
            for (; LastIndex > 0; LastIndex--)
            {
                DeleteItems(ref PresetName, ref LastIndex, ref DeleteMode);
            }
            // Forces collection of the bitmaps just released from the removed tiles.
            GC.Collect();
        }

        //タグリストを MM\(fname).txt に1行ずつ保存して、保存ボタンを保存済みに戻す
        private void TagList_Write_Func(ref string oList, ref string fname)
        {
            string ListFile = System.Environment.CurrentDirectory + "\\MM\\" + fname + ".txt";
            // Opening with append = false truncates the file; the second writer then appends every
            // line, so the file ends up holding exactly the current items in Shift_JIS.
            StreamWriter clearList = new StreamWriter(ListFile, false, Encoding.GetEncoding("shift_jis"));
            clearList.Write("");
            clearList.Close();

            StreamWriter writeList = new StreamWriter(ListFile, true, Encoding.GetEncoding("shift_jis"));
            // Every item must be a string, because Cast<string> throws on any other type.
            foreach (string val in ((ListBox)FindName(oList)).Items.Cast<string>().ToArray())
            {
                writeList.WriteLine(val);
            }
            writeList.Close();

            // The save button is found by the list name plus "_Save".
            Button SaveBtn = (Button)FindName(oList + "_Save");
            SaveBtn.Content = "保存済";
            SaveBtn.Foreground = Brushes.Black;

            //タグ検索コンボにも読み直す
            ListReload_Func(ref oList, ref fname);
        }

        //溜まっている描画処理を先に済ませる
        public void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // The callback runs at Background priority, so rendering and input work queued at
            // higher priority runs first and then ends the nested frame.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f => { ((DispatcherFrame)f).Continue = false; return null; }), frame);
            // PushFrame blocks here in a nested message loop until the callback sets Continue to
            // false.
            Dispatcher.PushFrame(frame);
        }

        private int CountChar(string s, char c)
        {
            // Counts occurrences: "a,b,c" with ',' gives 2.
            return s.Count(ch => ch == c);
        }
    }
}
