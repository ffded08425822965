/*
 * Works out the file-name tag for a text output from the tag already on a name. It also overwrites
 * the caller's string through a ref parameter. Each of the eight naming options has its own run of
 * eight tags and runs the same two stages. The first stage matches the option's tag on the
 * incoming string, case-sensitively, and replaces the whole string with a fixed literal one step
 * lower in a shared "_nL.txt" scale. The second stage lowercases that string and maps it back up
 * one step into the option's own tags. A tag therefore comes back as itself, and a plain ".txt"
 * ending comes back as ".txt". The only state read is namingOption, and nothing is written outside
 * the ref argument.
 */
using System;
using Microsoft.Win32;
using System.Drawing;
using System.Text;
using System.IO;
using System.CodeDom.Compiler;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Security.Policy;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Clients.Imap;
using Aspose.Words;
using System.Diagnostics.PerformanceData;
using System.Net.Security;
using Microsoft.Identity.Client;
using System.Diagnostics.Eventing.Reader;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using System.Runtime.Remoting;
using Microsoft.Win32.SafeHandles;
using System.ComponentModel.Design;
using System.Windows;
using Aspose.Email;
using Application = System.Windows.Forms.Application;
using Color = System.Drawing.Color;
using CultureInfo = System.Globalization.CultureInfo;
using Font = System.Drawing.Font;
using Image = System.Drawing.Image;
using ListView = System.Windows.Forms.ListView;
using Path = System.IO.Path;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using RichTextBox = System.Windows.Forms.RichTextBox;
using Size = System.Drawing.Size;
using StringBuilder = System.Text.StringBuilder;

namespace MSGConverter
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Rewrites the referenced name in place, then returns a suffix from the tag sequence of
        /// the naming option in namingOption. The argument must not be null,
        /// because EndsWith is called on it first and would throw a NullReferenceException. For any
        /// option outside 1 to 8, the name is left untouched and an empty string is returned.
        /// </summary>
        private string GetOutputExtension(ref string i_str_text_file_path)
        {
            // Stays empty whenever no second-stage test matches, even for a valid option. For
            // example, "report" with no extension passes both stages untouched and gives "". An
            // empty input string likewise leaves both the argument and the result empty.
            string sel_margin_text_suffix = string.Empty;

            // Option 1 uses the tags "_1L" to "_8L". The first stage turns the incoming tag into a
            // literal one step lower, and the second stage steps that literal back up, so each tag
            // maps to itself.
            if (namingOption == 1)
            {
                // These first-stage tests are case-sensitive. "memo_1l" matches no tag here, stays
                // as it is, and then fails every second-stage test because it does not end in
                // ".txt", so the result is "".
                if (i_str_text_file_path.EndsWith("_1L"))
                {
                    // The whole string is replaced, not only its tail. "C:\out\memo_1L" becomes
                    // just ".txt", so the caller's variable no longer holds the directory or base
                    // name. The bare ".txt" then reaches the last second-stage test and yields
                    // "_1L".
                    i_str_text_file_path = ".txt";
                }
                else if (i_str_text_file_path.EndsWith("_2L"))
                {
                    // Each literal is one step below its input tag because the second stage adds
                    // one. "memo_2L" becomes "_1L.txt", which matches "_1l.txt" below and returns
                    // "_2L".
                    i_str_text_file_path = "_1L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_3L"))
                {
                    // Same one-step-down rule: "_3L" is written as "_2L.txt", which the second
                    // stage turns back into "_3L".
                    i_str_text_file_path = "_2L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_4L"))
                {
                    i_str_text_file_path = "_3L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_5L"))
                {
                    // "_5L" is written as "_4L.txt". That literal meets the "_4l.txt" test first
                    // in its combined branch and returns "_5L".
                    i_str_text_file_path = "_4L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_6L"))
                {
                    i_str_text_file_path = "_5L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_7L"))
                {
                    i_str_text_file_path = "_6L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_8L"))
                {
                    // The top tag of the scale: "memo_8L" becomes "_7L.txt", and the second stage
                    // returns "_8L".
                    i_str_text_file_path = "_7L.txt";
                }
                else if (i_str_text_file_path.EndsWith(".txt"))
                {
                    // Only an exact lowercase ".txt" ending gets here, after every tag test has
                    // failed. "memo.txt" is rewritten to "_8L.txt", and the second stage then
                    // returns ".txt" rather than a tag. "memo.TXT" skips this branch and keeps its
                    // text.
                    i_str_text_file_path = "_8L.txt";
                }

                // Every literal the first stage can assign ends in ".txt". So whenever a tail was
                // rewritten, this stage sees a ".txt" ending. It compares a lowercased copy, which
                // lets a name like "notes.TXT" that was left untouched above still match here. For
                // example, "notes.TXT" yields "_1L" and leaves the ref argument unchanged. The
                // tagged forms are tested first, in lower case, since they end in ".txt" as well.
                if (i_str_text_file_path.ToLower().EndsWith("_1l.txt"))
                {
                    sel_margin_text_suffix = "_2L";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_2l.txt"))
                {
                    sel_margin_text_suffix = "_3L";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_3l.txt"))
                {
                    sel_margin_text_suffix = "_4L";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_4l.txt") || i_str_text_file_path.ToLower().EndsWith("_55.txt"))
                {
                    // The "_55.txt" alternative can only match a string the first stage left
                    // alone, because every literal that stage writes ends in "_nL.txt" or is
                    // ".txt". "memo_55.TXT" gives "_5L" and keeps its value. "memo_55.txt" is
                    // first rewritten to "_8L.txt" and gives ".txt".
                    sel_margin_text_suffix = "_5L";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_5l.txt"))
                {
                    sel_margin_text_suffix = "_6L";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_6l.txt"))
                {
                    sel_margin_text_suffix = "_7L";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_7l.txt"))
                {
                    sel_margin_text_suffix = "_8L";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_8l.txt"))
                {
                    // The scale wraps here: the highest literal, "_8L.txt", maps to the plain
                    // extension instead of a ninth tag.
                    sel_margin_text_suffix = ".txt";
                }
                else if (i_str_text_file_path.ToLower().EndsWith(".txt"))
                {
                    // This has to stay the last test, because every tagged form above also ends in
                    // ".txt" and would be caught here first, which would shift every result to
                    // "_1L".
                    sel_margin_text_suffix = "_1L";
                }
            }
            else if (namingOption == 2)
            {
                // Option 2 uses the tags "_L1" to "_L8". Its first stage still writes the same
                // "_nL.txt" literals as option 1, which is why the second stage below tests the
                // identical lowercase patterns. Only the output tags differ between options.
                if (i_str_text_file_path.EndsWith("_L1"))
                {
                    // "memo_L1" becomes ".txt", which falls to the last second-stage test and
                    // returns "_L1".
                    i_str_text_file_path = ".txt";
                }
                else if (i_str_text_file_path.EndsWith("_L2"))
                {
                    // "memo_L2" becomes "_1L.txt", and the second stage turns that into "_L2".
                    i_str_text_file_path = "_1L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_L3"))
                {
                    i_str_text_file_path = "_2L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_L4"))
                {
                    i_str_text_file_path = "_3L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_L5"))
                {
                    i_str_text_file_path = "_4L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_L6"))
                {
                    i_str_text_file_path = "_5L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_L7"))
                {
                    i_str_text_file_path = "_6L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_L8"))
                {
                    // "memo_L8" becomes "_7L.txt" and returns "_L8", the highest tag of this
                    // option.
                    i_str_text_file_path = "_7L.txt";
                }
                else if (i_str_text_file_path.EndsWith(".txt"))
                {
                    // A lowercase ".txt" name that carries no option-2 tag becomes "_8L.txt" and
                    // returns ".txt", the same as under option 1.
                    i_str_text_file_path = "_8L.txt";
                }

                // The same ordering rule holds as in option 1: the tagged "_nl.txt" forms come
                // before the bare ".txt" test, since they end in ".txt" too.
                if (i_str_text_file_path.ToLower().EndsWith("_1l.txt"))
                {
                    sel_margin_text_suffix = "_L2";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_2l.txt"))
                {
                    sel_margin_text_suffix = "_L3";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_3l.txt"))
                {
                    sel_margin_text_suffix = "_L4";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_4l.txt") || i_str_text_file_path.ToLower().EndsWith("_55.txt"))
                {
                    // As in option 1, "_55.txt" is reached only through a first-stage miss such as
                    // "memo_55.TXT", and it gives "_L5".
                    sel_margin_text_suffix = "_L5";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_5l.txt"))
                {
                    sel_margin_text_suffix = "_L6";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_6l.txt"))
                {
                    sel_margin_text_suffix = "_L7";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_7l.txt"))
                {
                    sel_margin_text_suffix = "_L8";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_8l.txt"))
                {
                    // The highest literal wraps to the plain extension, so "memo.txt" ends up
                    // returning ".txt" under this option as well.
                    sel_margin_text_suffix = ".txt";
                }
                else if (i_str_text_file_path.ToLower().EndsWith(".txt"))
                {
                    // Reached by the bare ".txt" from a "_L1" input, or by an untouched name such
                    // as "memo.TXT", which keeps its value and gets "_L1".
                    sel_margin_text_suffix = "_L1";
                }
            }
            else if (namingOption == 3)
            {
                // Option 3 uses the tags "_L_1" to "_L_8". A name tagged in the option-2 style,
                // such as "memo_L1", matches nothing here, keeps its value and gives "" because it
                // has no ".txt" ending.
                if (i_str_text_file_path.EndsWith("_L_1"))
                {
                    // "memo_L_1" becomes ".txt" and returns "_L_1" from the last second-stage
                    // test.
                    i_str_text_file_path = ".txt";
                }
                else if (i_str_text_file_path.EndsWith("_L_2"))
                {
                    i_str_text_file_path = "_1L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_L_3"))
                {
                    i_str_text_file_path = "_2L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_L_4"))
                {
                    i_str_text_file_path = "_3L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_L_5"))
                {
                    i_str_text_file_path = "_4L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_L_6"))
                {
                    i_str_text_file_path = "_5L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_L_7"))
                {
                    i_str_text_file_path = "_6L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_L_8"))
                {
                    // "memo_L_8" becomes "_7L.txt", and the second stage turns that into "_L_8".
                    i_str_text_file_path = "_7L.txt";
                }
                else if (i_str_text_file_path.EndsWith(".txt"))
                {
                    // Only a case-sensitive ".txt" ending reaches here. It becomes "_8L.txt",
                    // which returns ".txt".
                    i_str_text_file_path = "_8L.txt";
                }

                // The shared literals from the first stage are tested again in lowercase. Each
                // test steps one place up into this option's "_L_n" tags.
                if (i_str_text_file_path.ToLower().EndsWith("_1l.txt"))
                {
                    sel_margin_text_suffix = "_L_2";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_2l.txt"))
                {
                    sel_margin_text_suffix = "_L_3";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_3l.txt"))
                {
                    sel_margin_text_suffix = "_L_4";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_4l.txt") || i_str_text_file_path.ToLower().EndsWith("_55.txt"))
                {
                    // "_4l.txt" comes from a "_L_5" input. "_55.txt" can only come from an
                    // untouched upper- or mixed-case name, and both return "_L_5".
                    sel_margin_text_suffix = "_L_5";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_5l.txt"))
                {
                    sel_margin_text_suffix = "_L_6";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_6l.txt"))
                {
                    sel_margin_text_suffix = "_L_7";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_7l.txt"))
                {
                    sel_margin_text_suffix = "_L_8";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_8l.txt"))
                {
                    sel_margin_text_suffix = ".txt";
                }
                else if (i_str_text_file_path.ToLower().EndsWith(".txt"))
                {
                    // The fallback for a bare ".txt" left by a "_L_1" input, or for an untouched
                    // name ending in ".TXT".
                    sel_margin_text_suffix = "_L_1";
                }
            }
            else if (namingOption == 4)
            {
                // Option 4 uses the tags "_st1" to "_st8". A name ending "_stb1" does not match
                // "_st1", because its last four characters are "stb1". Each option's tags are
                // therefore only recognised under that option.
                if (i_str_text_file_path.EndsWith("_st1"))
                {
                    // "memo_st1" becomes ".txt", which yields "_st1" below.
                    i_str_text_file_path = ".txt";
                }
                else if (i_str_text_file_path.EndsWith("_st2"))
                {
                    i_str_text_file_path = "_1L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_st3"))
                {
                    i_str_text_file_path = "_2L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_st4"))
                {
                    i_str_text_file_path = "_3L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_st5"))
                {
                    i_str_text_file_path = "_4L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_st6"))
                {
                    i_str_text_file_path = "_5L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_st7"))
                {
                    i_str_text_file_path = "_6L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_st8"))
                {
                    // "memo_st8" becomes "_7L.txt" and comes back as "_st8".
                    i_str_text_file_path = "_7L.txt";
                }
                else if (i_str_text_file_path.EndsWith(".txt"))
                {
                    // "memo.txt" becomes "_8L.txt" and returns ".txt", the same as in every other
                    // option.
                    i_str_text_file_path = "_8L.txt";
                }

                // The same step-up table as in the other options, with "_st" tags as the output.
                if (i_str_text_file_path.ToLower().EndsWith("_1l.txt"))
                {
                    sel_margin_text_suffix = "_st2";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_2l.txt"))
                {
                    sel_margin_text_suffix = "_st3";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_3l.txt"))
                {
                    sel_margin_text_suffix = "_st4";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_4l.txt") || i_str_text_file_path.ToLower().EndsWith("_55.txt"))
                {
                    // The combined test gives "_st5" for both a "_st5" input, through "_4L.txt",
                    // and an untouched "_55.TXT" name.
                    sel_margin_text_suffix = "_st5";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_5l.txt"))
                {
                    sel_margin_text_suffix = "_st6";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_6l.txt"))
                {
                    sel_margin_text_suffix = "_st7";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_7l.txt"))
                {
                    sel_margin_text_suffix = "_st8";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_8l.txt"))
                {
                    // Wraps the top literal back to the plain extension.
                    sel_margin_text_suffix = ".txt";
                }
                else if (i_str_text_file_path.ToLower().EndsWith(".txt"))
                {
                    // Gives the first tag for a bare ".txt" or for an untouched ".TXT" name, which
                    // keeps its original text.
                    sel_margin_text_suffix = "_st1";
                }
            }
            else if (namingOption == 5)
            {
                // Option 5 uses the tags "_stb1" to "_stb8". The stages and literals are the same
                // as before, and only the tag text changes.
                if (i_str_text_file_path.EndsWith("_stb1"))
                {
                    // "memo_stb1" becomes ".txt" and returns "_stb1".
                    i_str_text_file_path = ".txt";
                }
                else if (i_str_text_file_path.EndsWith("_stb2"))
                {
                    i_str_text_file_path = "_1L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_stb3"))
                {
                    i_str_text_file_path = "_2L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_stb4"))
                {
                    i_str_text_file_path = "_3L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_stb5"))
                {
                    i_str_text_file_path = "_4L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_stb6"))
                {
                    i_str_text_file_path = "_5L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_stb7"))
                {
                    i_str_text_file_path = "_6L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_stb8"))
                {
                    // "memo_stb8" becomes "_7L.txt" and returns "_stb8".
                    i_str_text_file_path = "_7L.txt";
                }
                else if (i_str_text_file_path.EndsWith(".txt"))
                {
                    // A case-sensitive ".txt" ending with no "_stb" tag becomes "_8L.txt", which
                    // gives ".txt".
                    i_str_text_file_path = "_8L.txt";
                }

                // Steps each shared literal up one place into the "_stb" tags, testing the tagged
                // forms before the bare extension.
                if (i_str_text_file_path.ToLower().EndsWith("_1l.txt"))
                {
                    sel_margin_text_suffix = "_stb2";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_2l.txt"))
                {
                    sel_margin_text_suffix = "_stb3";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_3l.txt"))
                {
                    sel_margin_text_suffix = "_stb4";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_4l.txt") || i_str_text_file_path.ToLower().EndsWith("_55.txt"))
                {
                    // "_stb5" is returned for either "_4L.txt" from the first stage or an
                    // untouched name ending "_55" with an upper- or mixed-case extension.
                    sel_margin_text_suffix = "_stb5";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_5l.txt"))
                {
                    sel_margin_text_suffix = "_stb6";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_6l.txt"))
                {
                    sel_margin_text_suffix = "_stb7";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_7l.txt"))
                {
                    sel_margin_text_suffix = "_stb8";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_8l.txt"))
                {
                    sel_margin_text_suffix = ".txt";
                }
                else if (i_str_text_file_path.ToLower().EndsWith(".txt"))
                {
                    // The lowest tag, for a bare ".txt" or an untouched ".TXT" name.
                    sel_margin_text_suffix = "_stb1";
                }
            }
            else if (namingOption == 6)
            {
                // Option 6 uses the tags "_stbn1" to "_stbn8". Under this option, "memo_stb1" ends
                // in "_stb1", not "_stbn1", so it matches no tag and yields "".
                if (i_str_text_file_path.EndsWith("_stbn1"))
                {
                    // "memo_stbn1" becomes ".txt" and returns "_stbn1".
                    i_str_text_file_path = ".txt";
                }
                else if (i_str_text_file_path.EndsWith("_stbn2"))
                {
                    i_str_text_file_path = "_1L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_stbn3"))
                {
                    i_str_text_file_path = "_2L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_stbn4"))
                {
                    i_str_text_file_path = "_3L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_stbn5"))
                {
                    i_str_text_file_path = "_4L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_stbn6"))
                {
                    i_str_text_file_path = "_5L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_stbn7"))
                {
                    i_str_text_file_path = "_6L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_stbn8"))
                {
                    // "memo_stbn8" becomes "_7L.txt" and returns "_stbn8".
                    i_str_text_file_path = "_7L.txt";
                }
                else if (i_str_text_file_path.EndsWith(".txt"))
                {
                    // Turns a case-sensitive ".txt" ending into "_8L.txt", so the result is
                    // ".txt".
                    i_str_text_file_path = "_8L.txt";
                }

                // Lowercased tests against the shared literals, stepping one place up into the
                // "_stbn" tags.
                if (i_str_text_file_path.ToLower().EndsWith("_1l.txt"))
                {
                    sel_margin_text_suffix = "_stbn2";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_2l.txt"))
                {
                    sel_margin_text_suffix = "_stbn3";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_3l.txt"))
                {
                    sel_margin_text_suffix = "_stbn4";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_4l.txt") || i_str_text_file_path.ToLower().EndsWith("_55.txt"))
                {
                    // "_stbn5" for a "_stbn5" input, or for an untouched name ending in "_55" and
                    // an upper- or mixed-case extension.
                    sel_margin_text_suffix = "_stbn5";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_5l.txt"))
                {
                    sel_margin_text_suffix = "_stbn6";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_6l.txt"))
                {
                    sel_margin_text_suffix = "_stbn7";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_7l.txt"))
                {
                    sel_margin_text_suffix = "_stbn8";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_8l.txt"))
                {
                    sel_margin_text_suffix = ".txt";
                }
                else if (i_str_text_file_path.ToLower().EndsWith(".txt"))
                {
                    // The lowest tag, for a bare ".txt" or an untouched ".TXT" name.
                    sel_margin_text_suffix = "_stbn1";
                }
            }
            else if (namingOption == 7)
            {
                // Option 7 uses the tags "_n1" to "_n8". The first stage writes the same literals
                // as every other option.
                if (i_str_text_file_path.EndsWith("_n1"))
                {
                    // "memo_n1" becomes ".txt", which the last second-stage test turns into "_n1".
                    i_str_text_file_path = ".txt";
                }
                else if (i_str_text_file_path.EndsWith("_n2"))
                {
                    i_str_text_file_path = "_1L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_n3"))
                {
                    i_str_text_file_path = "_2L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_n4"))
                {
                    i_str_text_file_path = "_3L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_n5"))
                {
                    i_str_text_file_path = "_4L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_n6"))
                {
                    i_str_text_file_path = "_5L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_n7"))
                {
                    i_str_text_file_path = "_6L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_n8"))
                {
                    // "memo_n8" becomes "_7L.txt" and returns "_n8".
                    i_str_text_file_path = "_7L.txt";
                }
                else if (i_str_text_file_path.EndsWith(".txt"))
                {
                    // "memo.txt" becomes "_8L.txt" and returns ".txt".
                    i_str_text_file_path = "_8L.txt";
                }

                // The step-up table again: each "_nl.txt" literal maps to the next "_n" tag, and
                // "_8l.txt" wraps to ".txt".
                if (i_str_text_file_path.ToLower().EndsWith("_1l.txt"))
                {
                    sel_margin_text_suffix = "_n2";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_2l.txt"))
                {
                    sel_margin_text_suffix = "_n3";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_3l.txt"))
                {
                    sel_margin_text_suffix = "_n4";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_4l.txt") || i_str_text_file_path.ToLower().EndsWith("_55.txt"))
                {
                    // The combined branch gives "_n5" for a "_n5" input, or for an untouched name
                    // whose "_55" comes before an upper- or mixed-case extension.
                    sel_margin_text_suffix = "_n5";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_5l.txt"))
                {
                    sel_margin_text_suffix = "_n6";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_6l.txt"))
                {
                    sel_margin_text_suffix = "_n7";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_7l.txt"))
                {
                    sel_margin_text_suffix = "_n8";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_8l.txt"))
                {
                    sel_margin_text_suffix = ".txt";
                }
                else if (i_str_text_file_path.ToLower().EndsWith(".txt"))
                {
                    // Reached by the bare ".txt" from a "_n1" input, or by a ".TXT" name that
                    // keeps its value.
                    sel_margin_text_suffix = "_n1";
                }
            }
            else if (namingOption == 8)
            {
                // Option 8 uses the two-digit tags "_f01" to "_f08". A single-digit "memo_f1"
                // matches none of them, keeps its value and yields "".
                if (i_str_text_file_path.EndsWith("_f01"))
                {
                    // "memo_f01" becomes ".txt" and returns "_f01".
                    i_str_text_file_path = ".txt";
                }
                else if (i_str_text_file_path.EndsWith("_f02"))
                {
                    i_str_text_file_path = "_1L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_f03"))
                {
                    i_str_text_file_path = "_2L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_f04"))
                {
                    i_str_text_file_path = "_3L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_f05"))
                {
                    i_str_text_file_path = "_4L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_f06"))
                {
                    i_str_text_file_path = "_5L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_f07"))
                {
                    i_str_text_file_path = "_6L.txt";
                }
                else if (i_str_text_file_path.EndsWith("_f08"))
                {
                    // "memo_f08" becomes "_7L.txt" and returns "_f08".
                    i_str_text_file_path = "_7L.txt";
                }
                else if (i_str_text_file_path.EndsWith(".txt"))
                {
                    // A case-sensitive ".txt" ending becomes "_8L.txt", which gives ".txt".
                    i_str_text_file_path = "_8L.txt";
                }

                // Maps the shared literals up one step into the two-digit "_f" tags. The bare
                // ".txt" test stays last here as well.
                if (i_str_text_file_path.ToLower().EndsWith("_1l.txt"))
                {
                    sel_margin_text_suffix = "_f02";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_2l.txt"))
                {
                    sel_margin_text_suffix = "_f03";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_3l.txt"))
                {
                    sel_margin_text_suffix = "_f04";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_4l.txt") || i_str_text_file_path.ToLower().EndsWith("_55.txt"))
                {
                    // "_f05" for a "_f05" input, through "_4L.txt", or for an untouched "_55" name
                    // with an upper- or mixed-case extension.
                    sel_margin_text_suffix = "_f05";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_5l.txt"))
                {
                    sel_margin_text_suffix = "_f06";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_6l.txt"))
                {
                    sel_margin_text_suffix = "_f07";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_7l.txt"))
                {
                    sel_margin_text_suffix = "_f08";
                }
                else if (i_str_text_file_path.ToLower().EndsWith("_8l.txt"))
                {
                    sel_margin_text_suffix = ".txt";
                }
                else if (i_str_text_file_path.ToLower().EndsWith(".txt"))
                {
                    // The lowest two-digit tag, for a bare ".txt" or an untouched ".TXT" name.
                    sel_margin_text_suffix = "_f01";
                }
            }
           
            // By this point the ref argument holds either a first-stage literal or its original
            // text, and the result is a tag, ".txt" or "". Callers get "" both for an option
            // outside the eight handled and for a name that ends in neither a tag nor ".txt" in
            // any letter case.
            return sel_margin_text_suffix;
        }
    }
}
