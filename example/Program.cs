/*
 * Command-line wrapper for Compress: a path plus items stores them compressed, and a path alone
 * prints each stored string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace faxnavi
{
    class Program
    {
        /// <summary>
        /// FILE ITEM... で項目をファイルに書き込み、FILE だけで読み込んで1行ずつ表示します。
        /// </summary>
        static void Main(string[] args)
        {
            var compress = new Compress();
            if (args.Length > 1)
            {
                compress.WriteWithCompress(args[0], args.Skip(1).ToList());
            }
            else
            {
                // The cast expects the file to hold a list of strings, which is what the write
                // branch stores.
                foreach (string item in (List<string>)compress.ReadWithDecompress(args[0]))
                {
                    Console.WriteLine(item);
                }
            }
        }
    }
}
