/*
 * Console helpers. One prints a colored line and restores the default colors afterwards. One logs
 * any values joined by commas, with nulls shown as "null". One keeps prompting until an integer
 * within a range is entered.
 */
using System;
using System.Text;

namespace ExportUI
{
    internal static class ToolUtils
    {
        public static void LogColorLine(string msg, ConsoleColor color = ConsoleColor.White, ConsoleColor bgColor = ConsoleColor.Black)
        {
            Console.ForegroundColor = color;
            Console.BackgroundColor = bgColor;
            Console.WriteLine(msg);
            Console.ResetColor();
        }

        public static void Log(params object[] objs)
        {
            // For example, Log("a", null, 3) prints "a,null,3", and a call with no arguments
            // prints nothing.
            if (objs.Length == 0)
            {
                return;
            }
            if (objs.Length == 1)
            {
                Console.WriteLine(objs[0] ?? "null");
            }
            else
            {
                var sb = new StringBuilder();
                for (int i = 0; i < objs.Length; i++)
                {
                    sb.Append(objs[i] ?? "null");
                    if (i != objs.Length - 1)
                    {
                        sb.Append(",");
                    }
                }
                Console.WriteLine(sb.ToString());
            }
        }

        public static int PlayerInput(string tips, int max, int min = 0, ConsoleColor color = ConsoleColor.White)
        {
            // Swapping lets callers pass the bounds in either order.
            if (max < min)
            {
                var tmp = max;
                max = min;
                min = tmp;
            }
            LogColorLine(tips, color);
            int result = -999;
            var inputStr = Console.ReadLine();
            // TryParse must succeed and the value must lie inclusively between min and max. The
            // -999 check also rejects -999 even when it falls inside the range.
            bool condition = int.TryParse(inputStr, out result) && result >= min && result <= max && result != -999;
            while (!condition)
            {
                LogColorLine($"请输入 [{min}->{max}] 之间的数字", ConsoleColor.DarkGray);
                inputStr = Console.ReadLine();
                condition = int.TryParse(inputStr, out result) && result >= min && result <= max && result != -999;
            }
            return result;
        }
    }
}
