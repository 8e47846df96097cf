/*
 * Builds short contextual help passages about programs, processes, malware, drivers and the
 * choices offered for detected events, each returned as a string of RTF-encoded fragments. Every
 * public static method follows the same pattern: it encodes a question-style heading at size 10 in
 * bold blue, then encodes one or more body paragraphs at size 10 in regular black, and appends
 * both to a StringBuilder whose contents it returns. Where the text names the product, the {0}
 * placeholders are filled with "AntiHook" through String.Format before encoding. The methods share
 * no state, so they can be called in any order, and each builds its string anew.
 */
using System;
using System.Text;

namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// Holds only static methods and no fields, so an instance carries nothing and callers reach
    /// the methods through the type name.
    /// </summary>
    public class EventEnvelopeTextProvider
    {
   
        /// <summary>Contextual help text</summary>
        /// <returns>Contextual help text</returns>
        public static string WhatIsAProgram()
        {
            // The builder collects the encoded heading and then the encoded body, and that order
            // sets which text leads the returned string.
            StringBuilder sb = new StringBuilder();
            string text = "";

            // Each paragraph ends in two newlines, which leaves a blank line after the heading and
            // after each body paragraph in the plain text given to the encoder.
            text = "What is a program or application?\n\n";
            // The arguments 10, Bold and Blue mark a heading, and every method here repeats them,
            // so a change of heading style has to be made in each method.
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));

            // Only this first sentence holds a {0}; the sentence appended next has none, and
            // Format leaves it unchanged.
            text = "A program or application is a piece of software, or set of instructions, that your computer can run. Most programs are needed so you can do the things you want on your computer.  Examples include your internet browser, games, and {0}. Everything you do on your computer is made possible because you have programs and applications installed.\n\n";
            text += "However, there are malicious programs, and it is possible that they can be installed onto your computer.\n\n";
            // Format runs over the whole joined body, so any literal brace later added to either
            // sentence must be doubled or String.Format throws a FormatException. Here the single
            // {0} becomes the product name, giving "...games, and AntiHook. Everything...".
            text = String.Format(text, "AntiHook");
            // Size 10, Regular and Black are the body style shared by every body paragraph in this
            // class.
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));

            // The result is only the two encoded fragments joined together, and this method adds
            // nothing before or after them.
            return sb.ToString();
        }

        /// <summary>Contextual help text</summary>
        /// <returns>Contextual help text</returns>
        public static string WhyAHDetectsPrograms()
        {
            StringBuilder sb = new StringBuilder();
            string text = "";


            // This heading holds a placeholder, so it is formatted before encoding, unlike the
            // fixed headings of the What methods.
            text = "Why {0} detects programs being launched\n\n";
            text = String.Format(text, "AntiHook");
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));

            // {0} appears twice, and String.Format replaces every use of the same index, so both
            // become "AntiHook" from the one argument.
            text = "{0} is designed to detect when one program attempts to launch another. Most of the time this is a normal and safe event on your computer, but if either of the applications are malicious in any way then {0} allows you to block this from happening.\n\n";
            text = String.Format(text, "AntiHook");
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));

            return sb.ToString();
        }

        /// <summary>Contextual help text</summary>
        /// <returns>Contextual help text</returns>
        public static string WhatIsMalware()
        {
            StringBuilder sb = new StringBuilder();
            string text = "";

            text = "What is a malicious program?\n\n";
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));

            // No String.Format call follows in this method, so a {0} added to this text would
            // reach the encoder unreplaced.
            text = "Malicious programs, sometimes called Malware (short for Malicious Software), are programs you do not want on your computer. Examples of these include viruses, trojans, rootkits, spyware, etc.\n\n";
            text += "These are programs you would not knowingly install, but unfortunately there are unscrupulous people looking for ways to get them onto your computer. Some common methods include surfing unsafe websites, or being sent otherwise safe looking files or attachments in emails and messages.\n\n";
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));

            return sb.ToString();
        }

        /// <summary>Contextual help text</summary>
        /// <returns>Contextual help text</returns>
        public static string WhatIsAProcess()
        {
            StringBuilder sb = new StringBuilder();
            string text = "";

            text = "What is a process?\n\n";
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));

            // The trailing space before the newlines is kept in the encoded text, and the digits 2
            // are plain text, not placeholders.
            text = "A process is created on your computer for every program that is started. Usually if you have 2 copies of a program started on your computer then you would have 2 processes. Many processes are started by the computer when you start it up, others are started as you open applications. \n\n";
            // The curly quotes around Task Manager are non-ASCII characters passed straight to
            // EncodeString, so how they appear depends on that encoder.
            text += "If you want you can view the running processes on your computer by pressing the Ctrl-Alt-Delete buttons all at the same time, and select “Task Manager”.\n\n";
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));

            return sb.ToString();
        }

        /// <summary>Contextual help text</summary>
        /// <returns>Contextual help text</returns>
        public static string WhatIfUnsure()
        {
            StringBuilder sb = new StringBuilder();
            string text = "";

            text = "What if you are not sure how to answer?\n\n";
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));

            // The body is one paragraph with no placeholder, so it goes to the encoder without a
            // formatting step.
            text = "If you are unsure you can block this event for now by clicking on the “Block” button and leaving “Remember this answer” unticked. If your computer does not run as expected after this answer then perhaps the event was a legitimate windows event. In this case you can try again and allow the event instead. If necessary you can restart your computer to refresh all applications and programs. \n\n";
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));

            return sb.ToString();
        }

        /// <summary>Contextual help text</summary>
        /// <returns>Contextual help text</returns>
        public static string WhatIfWantToChangeRule()
        {
            StringBuilder sb = new StringBuilder();
            string text = "";

            text = "What if you want to change a remembered answer?\n\n";
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));

            // The three {0} occurrences are all filled from the single "AntiHook" argument on the
            // next line.
            text = "{0} remembers all the answers you gave for events when you have selected the “Remember this answer”. If your computer does not run as expected, or you wish to modify the settings {0} has remembered, then you can modify these settings through the {0} Rules Editor.\n\n";
            text = String.Format(text, "AntiHook");
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));

            return sb.ToString();
        }

        /// <summary>Contextual help text</summary>
        /// <returns>Contextual help text</returns>
        public static string WhatDoesTerminateMean()
        {
            StringBuilder sb = new StringBuilder();
            string text = "";

            text = "What does it mean to terminate an application or process?\n\n";
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));

            text = "To terminate an application is to force it to close, or to stop it running on your computer. Terminating an application is different to closing an application, in that it is more forceful, and does not ask the application being closed for permission.\n\n";
            // This paragraph is appended to the first so that both go through one EncodeString
            // call and share one style.
            text += "Terminating an application can be a legitimate event, for example when an application has stopped responding, and needs to be forcibly closed.\n\n";
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));

            return sb.ToString();
        }

        /// <summary>Contextual help text</summary>
        /// <returns>Contextual help text</returns>
        public static string WhyAHDetectsTermination()
        {
            StringBuilder sb = new StringBuilder();
            string text = "";


            // Heading and body are each formatted separately because each is encoded on its own,
            // the same layout as WhyAHDetectsPrograms.
            text = "Why {0} detects programs being terminated\n\n";
            text = String.Format(text, "AntiHook");
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));

            // Each of the four {0} occurrences becomes "AntiHook".
            text = "{0} is designed to detect when one program attempts to terminate another. Malicious programs can use this common approach to shut down applications that are needed for security on your computer, such anti-virus, anti-spyware, and firewall applications. Without {0} you probably would not know that this event was occurring. {0} warns you, then allows you the option to block this from happening.\n\n";
            text = String.Format(text, "AntiHook");
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));

            return sb.ToString();
        }

        /// <summary>Contextual help text</summary>
        /// <returns>Contextual help text</returns>
        public static string WhyAHDetectsModification()
        {
            StringBuilder sb = new StringBuilder();
            string text = "";


            // The heading is formatted before encoding, and the product name is substituted into
            // it.
            text = "Why {0} detects process modification and code injection\n\n";
            text = String.Format(text, "AntiHook");
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));

            text = "{0} is designed to detect when one program attempts to inject code into the process space of another application. This event may often be the result of malicious code on your system.\n\n";
            text += "It is a common method of malicious programs to attempt to inject some program code into an application already running on a computer. Once injected the malicious code might not be detected by other security software, such as firewalls and anti-spyware, and has the ability then to change the functioning of your application, or even terminate or close the application down without your knowledge.\n\n";
            text += "Without {0} you probably would not know that this event was occurring. {0} warns you, then allows you the option to block this from happening.\n\n";
            // Formatting runs once, after all three paragraphs are joined. Only the first and
            // third hold {0}, so the middle one gains no text, but it is still subject to the
            // String.Format brace rule.
            text = String.Format(text, "AntiHook");
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));

            return sb.ToString();
        }

        /// <summary>Contextual help text</summary>
        /// <returns>Contextual help text</returns>
        public static string WhyAHDetectsDrivers()
        {
            StringBuilder sb = new StringBuilder();
            string text = "";


            text = "Why does {0} detect the installation of Kernel Drivers?\n\n";
            text = String.Format(text, "AntiHook");
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));

            // This first paragraph has no placeholder and the {0} sits in the second, yet the
            // later Format call covers both because they are joined first.
            text = "If malicious code (referred to as a rootkit) is installed at the kernel level then it will have trusted and low level access to your computer. It can alter the way your computer functions and compromise the security of your system. Once installed the malicious code will often attempt to hide itself from other security software such as Anti-Virus applications.\n\n";
            text += "Rootkits are a serious threat to your security and privacy on your computer. Therefore {0} is designed to detect the installation of Kernel Drivers so that you are informed if this event is occurring, and gives you the choice of allowing or blocking the event.\n\n";
            text = String.Format(text, "AntiHook");
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));

            return sb.ToString();
        }

        /// <summary>Contextual help text</summary>
        /// <returns>Contextual help text</returns>
        public static string WhyAHDetectsDisablingDrivers()
        {
            StringBuilder sb = new StringBuilder();
            string text = "";


            // As in the other Why methods, the heading's placeholder is replaced before the
            // heading is encoded.
            text = "Why does {0} detects the disabling of Services or Drivers?\n\n";
            text = String.Format(text, "AntiHook");
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));

            // These two paragraphs are joined before formatting, so only the {0} in the second one
            // changes.
            text = "Services and Drivers are programs that run on your system to provide basic system functions. Malicious softare will sometimes attempt to disable particular Services or Drivers, usually the ones required for your system security.\n\n";
            text += "Therefore {0} is designed to detect the disabling of Services or Drivers so that you are informed if this event is occurring, and gives you the choice of allowing or blocking the event.\n\n";
            text = String.Format(text, "AntiHook");
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));

            return sb.ToString();
        }

        /// <summary>Contextual help text</summary>
        /// <returns>Contextual help text</returns>
        public static string WhatIsADLL()
        {
            StringBuilder sb = new StringBuilder();
            string text = "";

            text = "What is a DLL?\n\n";
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Bold, RTFEncoding.Color.Blue));

            // The body is a single paragraph with no placeholder, encoded without a Format step as
            // in WhatIsMalware, WhatIsAProcess, WhatIfUnsure and WhatDoesTerminateMean.
            text = "A DLL (or Dynamic Link Library) is a portion of a program or application. They are not programs that you start yourself directly, but rather are run by other applications, and when they are legitimate they provide essential parts to the running of your applications. However malicious software is also commonly distributed in the form of DLLs.\n\n";
            sb.Append(RTFEncoding.EncodeString(text, 10, RTFEncoding.Style.Regular, RTFEncoding.Color.Black));

            // The return holds the encoded heading followed by the encoded body, in the order they
            // were appended.
            return sb.ToString();
        }
    }


}
