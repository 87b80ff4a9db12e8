using UnityEngine;

using System.Collections.Generic;

using System.IO;
using System.Text.RegularExpressions;

namespace Evlalin
{
    public class FileAccess
    {
        /// <summary>
        /// HTMLファイルを作る（フォーマットが面倒なので、指定のフォーマットでリンクを作らないとならない）
        /// </summary>
        /// <example>
        /// HTMLのリンクのフォーマット
        /// <a href="unity:[アクセスさせたいリンク]" param="UnityExtBrowser">[クリックさせたい文字列]</a>
        /// </example>
        /// <param name="dirPath">カテゴリパス「/info/news/」「/」を忘れずに</param>
        /// <param name="fileName">ファイル名「index」</param>
        /// <param name="body">middlewareから取得したhtml全文（文字列）</param>
        /// <param name="forceMake">同じテキストの場合でも強制的にファイルを作る</param>
        /// <returns>絶対パス</returns>
        public static string MakeHTMLFile(string dirPath, string fileName, string body, bool forceMake = false)
        {
            string rootPath = GetFileRootPath() + "/html";
            string allPath = rootPath + dirPath;

            string filePath = allPath + "/" + fileName + ".html";

            // An existing file is left untouched unless forceMake is set, so the same name with a
            // newer body keeps its old content.
            if (!File.Exists(filePath) || forceMake)
            {
                int end = 0;
                string str = new string("param=\"UnityExtBrowser\"".ToCharArray());
                // Each pass finds the next marker at or after end; the link it rewrites is the one
                // inside the same tag, before the marker.
                while ((end = body.IndexOf(str, end)) > -1)
                {
                    int lt = body.LastIndexOf("<", end);
                    // The backward search covers only the characters between the tag's "<" and the
                    // marker, so a URL in an earlier tag is never picked up; https is tried only
                    // when no http link is found.
                    int linkLenght = body.LastIndexOf("http://", end, end - lt);
                    if (linkLenght <= -1)
                    {
                        linkLenght = body.LastIndexOf("https://", end, end - lt);
                    }
                    int httpStart;
                    if (linkLenght > -1)
                    {
                        // The URL runs up to the next double quote, which ends the href value;
                        // with no closing quote, nothing is replaced.
                        httpStart = body.IndexOf("\"", linkLenght);
                        if (httpStart > -1)
                        {
                            string link = body.Substring(linkLenght, httpStart - linkLenght);
                            string newStr = "unity:" + link;

                            //置き換え
                            body = body.Remove(linkLenght, link.Length);
                            body = body.Insert(linkLenght, newStr);
                        }
                    }
                    // Skipping the marker's length past its old index moves the search beyond the
                    // rewritten link, so the same anchor is not handled twice.
                    end += str.Length;
                }

                //<eventid=xx>を見つけ出すための正規表現
                //http://www.atmarkit.co.jp/fdotnet/regex04/regex04_04.html
                //上記記事の<item>\s*(.*?)\s*</item>を指定のタグに合わせた
                //RegexOptions.Singlelineは改行も含めてマッチ、RegexOptions.IgnoreCaseは大文字・小文字を区別しない
                Regex r = new Regex("(<eventid=)(.*?)>", RegexOptions.Singleline | RegexOptions.IgnoreCase);

                // The eventid matches are only written to the console; the body itself is not
                // changed by them.
                MatchCollection matchs = r.Matches(body);
                foreach (Match match in matchs)
                {
                    System.Console.WriteLine("タグ:" + match.Groups[1].Value +
                        "\nタグ内の文字列:" + match.Groups[2].Value +
                        "\nタグの位置:" + match.Groups[1].Index);
                }

                //ファイルを作成
                if (!Directory.Exists(allPath))
                    Directory.CreateDirectory(allPath);
                File.WriteAllText(filePath, body);
            }

            // The URL is returned whether or not a file was written on this call.
            return "file://" + filePath;
        }
        /// <summary>
        /// お知らせファイル削除（リストの読み込みを行った際に行う）
        /// </summary>
        public static void RemoveAllHTMLFile()
        {
            string allPath = GetFileRootPath() + "/html";

            if (Directory.Exists(allPath))
                Directory.Delete(allPath, true);
        }
        /// <summary>
        /// Whether the file at path, under the same root as the HTML files, is stored locally.
        /// </summary>
        public static bool IsExistsFileRoot(string path)
        {
            return File.Exists(GetFileRootPath() + "/" + path);
        }
        private static string GetFileRootPath()
        {
            // The root is the persistent data path with "Mino" appended directly, with no
            // separator in between.
            return new string((Application.persistentDataPath + "Mino").ToCharArray());
        }
    }
}
