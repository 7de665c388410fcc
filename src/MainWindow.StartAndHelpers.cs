/*
 * Starts the main window by running its startup loaders and filling the six tag-group list boxes
 * and the preset group list from files under SysF. It then switches to group mode and, depending
 * on two checkboxes, runs the boot-time sort, the preset load and a saved macro. The nested static
 * helpers share no state and can be called in any order. They turn free text into a file-name-safe
 * string or a sample-image path, convert an hours:minutes:seconds string to total seconds,
 * reformat a timestamp into a padded label, and cut a double to one decimal place.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using System.Windows;
using System.Windows.Controls;

namespace Pix_Lunch
{   
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            //起動時の設定・リスト・グループタイルの読み込み
            Window_OpenSetup();
            TagGroupBootWrite();
            SystemSetUp_InitializeComponent_func();
            // Each letter from A to F names both a list box "Tag_X_ListBox" and a file
            // "SysF\TagGroup_X", so a new group needs a matching control and file.
            foreach (string TagName in new string[] { "A", "B", "C", "D", "E", "F" })
            {
                string oList = "Tag_" + TagName + "_ListBox";
                string fname = "SysF\\TagGroup_" + TagName;
                // Both calls get the same pair of names, in swapped argument order, and take them
                // by ref, so they must be variables rather than literals.
                ListReload_Func(ref oList, ref fname);
                ReRoadListFunc(ref fname, ref oList);
            }
            string GroupList = "Group_ListBox";
            string GroupFile = "SysF\\@PresetListGroup";
            ListReload_Func(ref GroupList, ref GroupFile);
            LoadingGlobalPresetFunc();
            string StartMode = "GroupMode";
            // Passed by ref as well, which is why the mode name is held in a local first.
            ScreenModeChange_func(ref StartMode);

            //起動時のタググループとマクロ
            if (GroupTagList_BootSetUp_Check.IsChecked == true)
            {
                TagGroup_SortAct_Btn_func();
                PresetLoad_Btn_func();
            }
            //削除済みのマクロは読み込まない
            if (MacroPreset_BootSetUp_Check.IsChecked == true && System.IO.File.Exists(Environment.CurrentDirectory + @"\MM\SysF\BootMacro\" + Macro_LPpreset_Load_Comb.Text + @".txt"))
            {
                Macro_LPpreset_Load_func();
            }
        }

        public class MetaChange
        {
            /// <summary>
            /// Strips every non-word character, then whitespace, so only letters, digits and
            /// underscores are left. Over 60 characters, modifier and titlecase letters are dropped
            /// first. If it is still over 60, only the last 55 characters are kept. For example, 70
            /// characters become the last 55.
            /// </summary>
            public static String setMeta(String PresetName, String PresetPass)
            {
                //現在路徑 
                String path = Environment.CurrentDirectory;

                //主題檔名過濾道后綴名 
                String filename = PresetName;
                // \W already covers whitespace, so the \s pass on the next line finds nothing left
                // to remove.
                filename = System.Text.RegularExpressions.Regex.Replace(filename, @"(\W *)", "");
                filename = System.Text.RegularExpressions.Regex.Replace(filename, @"(\s *)", "");
                if (filename.Length > 60)//针对超长的文件名进行替代和截取
                {
                    // The class also holds a literal asterisk, which the first pass has already
                    // removed.
                    filename = Regex.Replace(filename, @"[\p{Lm}*\p{Lt}]", "");
                }
                if (filename.Length > 60) //60是我人为的长度设定，可按需修改 
                {
                    filename = filename.Substring(filename.Length - 55); //55是我人为的长度设定，可按需修改 
                }

                //圖片路徑設置  
                PresetPass = path + "\\MM\\SamP\\" + PresetPass + "\\";
                //导出path路径和自己的filename 
                PresetName = PresetPass + filename + ".jpg";

                // Both parameters are reassigned only locally. For example, "My Preset!" with
                // folder "A" gives <working dir>\MM\SamP\A\MyPreset.jpg.
                return PresetName;
            }
        }

        /// <summary>
        /// Applies the same filtering as MetaChange.setMeta but returns only the cleaned name, with
        /// no folder or extension.
        /// </summary>
        public class MetaChange_Lt
        {
            public static String setMeta(String METAchange)
            {

                //主題檔名過濾道后綴名 
                String filename = METAchange;

                filename = System.Text.RegularExpressions.Regex.Replace(filename, @"(\W *)", "");
                filename = System.Text.RegularExpressions.Regex.Replace(filename, @"(\s *)", "");
                if (filename.Length > 60)//针对超长的文件名进行替代和截取
                {
                    filename = Regex.Replace(filename, @"[\p{Lm}*\p{Lt}]", "");
                }
                if (filename.Length > 60) //60是我人为的长度设定，可按需修改 
                {
                    filename = filename.Substring(filename.Length - 55); //55是我人为的长度设定，可按需修改 
                }


                METAchange = filename;

                return METAchange;
            }
        }


        public class ClockChange_Second
        {
            #region 轉秒
            //转换时间为秒  date = 3:20:37 
            public static String setTime(String MetaClock)
            {
                // rx takes the leading digit run. After each part, two Replace calls drop those
                // digits and then the separator, so the next part starts the string.
                Regex rx = new Regex(@"(^\d*)", RegexOptions.IgnoreCase);

                //提取小时 
                Match matche = rx.Match(MetaClock ?? "");
                // If a part has no leading digits, the match is empty and double.Parse throws
                // FormatException, so the input needs all three parts; "1:05" fails.
                double hours = double.Parse("" + matche);

                MetaClock = Regex.Replace(MetaClock ?? "", @"(^\d*)", "");
                MetaClock = Regex.Replace(MetaClock, @"(^\D*)", "");

                //提取分钟 
                Match match = rx.Match(MetaClock);
                double minutes = double.Parse("" + match);

                MetaClock = Regex.Replace(MetaClock, @"(^\d*)", "");
                MetaClock = Regex.Replace(MetaClock, @"(^\D*)", "");

                //提取秒 
                Match match0 = rx.Match(MetaClock);
                // Digits after a decimal point are ignored, so "3:20:37.5" counts 37 seconds.
                double seconds = double.Parse("" + match0);


                #region 進位
                double hourSeconds;

                double minuteSeconds;
                //分钟和秒钟进位 
                hourSeconds = hours * 3600;
                minuteSeconds = minutes * 60;
                #endregion

                // For "3:20:37", 3*3600 + 20*60 + 37 = 12037, which is returned as the text
                // "12037".
                double lastResult = hourSeconds + minuteSeconds + seconds;

                MetaClock = Convert.ToString(lastResult);


                return MetaClock;
            }
            #endregion
        }

        /// <summary>
        /// Turns "&lt;token&gt; h:m:s.f" into "&lt;token&gt;_hh時mm分ss.ff秒", with each field read
        /// the same way as in ClockChange_Second.
        /// </summary>
        public class DayTimeChange
        {
            public static string setDayTime(string MetaTime)
            {

                Regex rx = new Regex(@"(^\d*)", RegexOptions.IgnoreCase);
                Regex rx2 = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);
                // match2 keeps the first non-space token for the prefix; the next line removes
                // that token and the spaces after it.
                Match match2 = rx2.Match(MetaTime ?? "");
                MetaTime = System.Text.RegularExpressions.Regex.Replace(MetaTime ?? "", @"(^\S*)(\s*)", "");
                Match match3 = rx.Match(MetaTime);
                int hourLen = match3.Length;
                String hourText = null;

                

                // Only a one-digit field is padded; an empty field stays empty and longer fields
                // are kept whole.
                if (hourLen == 1)
                { hourText = "0" + match3; }
                else
                { hourText = "" + match3; }


                // Removes the digits just read and the separator after them, so the minutes lead
                // the string.
                MetaTime = System.Text.RegularExpressions.Regex.Replace(MetaTime, @"(^\d*)(\D*)", "");
                Match match = rx.Match(MetaTime);
                int minuteLen = match.Length;
                String minuteText = null;
                if (minuteLen == 1)
                { minuteText = "0" + match; }
                else
                { minuteText = "" + match; }

                MetaTime = System.Text.RegularExpressions.Regex.Replace(MetaTime, @"(^\d*)(\D*)", "");
                Match match0 = rx.Match(MetaTime);
                int secondLen = match0.Length;
                String secondText = null;
                if (secondLen == 1)
                { secondText = "0" + match0; }
                else
                { secondText = "" + match0; }


                MetaTime = System.Text.RegularExpressions.Regex.Replace(MetaTime, @"(^\d*)(\D*)", "");
                Match match01 = rx.Match(MetaTime);
                int fractionLen = match01.Length;
                String fractionText = null;
                // The fraction is padded like the other fields, so ".6" becomes ".06".
                if (fractionLen == 1)
                { fractionText = "0" + match01; }
                else
                { fractionText = "" + match01; }

                // For example, "X 3:4:5.6" gives "X_03時04分05.06秒".
                MetaTime = match2 + "_" + hourText + "時" + minuteText + "分" + secondText + "." + fractionText + "秒";


                return MetaTime;
            }
        }

        /// <summary>
        /// Cuts a double to one decimal place without rounding, by rebuilding it from its text.
        /// </summary>
        public class MyRoundOff_A
        {
            public static double setRoundOff(double MyRoundOff)
            {

                Regex rx = new Regex(@"(\d*$)", RegexOptions.IgnoreCase);
                Regex rx1 = new Regex(@"(^\d)", RegexOptions.IgnoreCase);
                Regex rx0 = new Regex(@"(^\d*)", RegexOptions.IgnoreCase);


                String mrA = "" + MyRoundOff;
                // Without a point, the fraction text is "0", so 5 comes back as 5.0.
                String mrFraction = mrA.Contains(".") ? mrA : "0";



                String mrB = "";
                Match matcha;
                Match matchb;
                double Result;

                // The sign is removed before reading the integer digits and then put back in
                // front, so -2.78 gives "-2" + "." + "7" = -2.7.
                if (mrA.StartsWith("-"))
                {
                    mrA = mrA.Replace("-", "");
                    Match match0 = rx0.Match(mrA);
                    mrB = "-" + match0;

                    // rx takes the digits at the end of the text, which are those after the point,
                    // and rx1 keeps only the first of them.
                    matcha = rx.Match(mrFraction);
                    matchb = rx1.Match("" + matcha);

                    Result = Convert.ToDouble(mrB + "." + matchb);
                    MyRoundOff = Result;
                }
                else
                {
                    Match match0 = rx0.Match(mrA);
                    mrB = "" + match0;

                    matcha = rx.Match(mrFraction);
                    matchb = rx1.Match("" + matcha);

                    // For example, 3.14159 gives "3" + "." + "1" and returns 3.1, and 3.99 returns
                    // 3.9.
                    Result = Convert.ToDouble(mrB + "." + matchb);
                    MyRoundOff = Result;
                }


                return MyRoundOff;
            }
        }
    }
}
