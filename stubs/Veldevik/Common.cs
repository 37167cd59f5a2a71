// Stand-in for the editor framework's common types (Veldevik.Common) that 001's Python parser calls:
// ranges and range lists, the text lines of a document, message strings and small helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace Veldevik.Common
{
    public interface IRange
    {
        Point StartPoint { get; set; }
        Point EndPoint { get; set; }
    }

    /// <summary>
    /// A stretch of text from a start point to an end point (X column, Y line).
    /// </summary>
    public class Range : IRange
    {
        public Range()
        {
        }

        public Range(Point startPoint, Point endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }

        public override string ToString() => $"({StartPoint.X},{StartPoint.Y})-({EndPoint.X},{EndPoint.Y})";
    }

    public interface IFileRange : IRange
    {
        string FileName { get; }
        string LineText { get; }
    }

    /// <summary>
    /// A range in a named file, with the text of its first line.
    /// </summary>
    public class FileRange : Range, IFileRange
    {
        public FileRange(Point startPoint, Point endPoint, string fileName, string lineText)
            : base(startPoint, endPoint)
        {
            FileName = fileName;
            LineText = lineText;
        }

        public string FileName { get; }
        public string LineText { get; }
    }

    public interface IRangeList : IList<IRange>
    {
    }

    public class RangeList : List<IRange>, IRangeList
    {
    }

    public interface IStringList : IList<string>
    {
        string Text { get; set; }
    }

    /// <summary>
    /// The lines of a text; Text joins them with CRLF and splits on any line break.
    /// </summary>
    public class StringList : List<string>, IStringList
    {
        public string Text
        {
            get { return string.Join("\r\n", this); }
            set
            {
                Clear();
                AddRange((value ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n').Split('\n'));
            }
        }
    }

    /// <summary>
    /// Messages and display names.
    /// </summary>
    public static class StringConsts
    {
        public const string ErrExpected = "expected";
        public const string ErrSyntax = "Syntax error";
        public const string ReswordsInternalName = "Reswords";
        public const string CategoryNamespaces = "Namespaces";
        public const string CategoryClasses = "Classes";
        public const string CategoryMethods = "Methods";
        public const string CategoryFields = "Fields";
        public const string CategoryLocals = "Locals";
        public const string CategoryKeywords = "Keywords";
    }

    public static class MathUtilities
    {
        public static int Clamp(int value, int min, int max) => value < min ? min : (value > max ? max : value);
    }

    public static class PathUtilities
    {
        /// <summary>
        /// True for a path rooted at a drive or at the file system root, not relative to the current folder.
        /// </summary>
        public static bool IsPathFullyQualified(string path)
        {
            if (string.IsNullOrEmpty(path) || !Path.IsPathRooted(path))
                return false;
            if (path.Length >= 3 && path[1] == Path.VolumeSeparatorChar)
                return path[2] == '\\' || path[2] == '/';
            return path[0] == '/' || path.StartsWith(@"\\");
        }
    }

    public static class Utilities
    {
        public static void Dispose<T>(ref T obj) where T : class, IDisposable
        {
            obj?.Dispose();
            obj = null;
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        /// Escapes the text for HTML-formatted tooltips.
        /// </summary>
        public static string ToHtml(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\r\n", "<br>").Replace("\n", "<br>");
        }

        /// <summary>
        /// Replaces oldValue by newValue with the given comparison; only the first occurrence when firstOnly.
        /// </summary>
        public static string Replace(this string text, string oldValue, string newValue, StringComparison comparison, bool firstOnly)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(oldValue))
                return text;
            var sb = new StringBuilder();
            int start = 0;
            int index;
            while ((index = text.IndexOf(oldValue, start, comparison)) >= 0)
            {
                sb.Append(text, start, index - start).Append(newValue);
                start = index + oldValue.Length;
                if (firstOnly)
                    break;
            }
            sb.Append(text, start, text.Length - start);
            return sb.ToString();
        }
    }
}
