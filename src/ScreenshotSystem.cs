using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.IO;

using UnityEngine;

using StarTaker.Utility;

namespace StarTaker
{
    public class ScreenshotSystem
    {
        /// PROPERTIES

        public ReadOnlyCollection<string> ScreenshotPaths
        {
            get { return m_screenshotPaths.AsReadOnly(); }
        }

        /// PUBLIC METHODS

        #region Public Methods

        /** Construct the screenshot system, which will also populate itself with any
            *  screenshot files located in the 'Screenshots' folder of the 'StreamingAssets' folder,
            *  matching the pattern 'screenshot_[x].png', where x = [0, inf).
            */
        public static ScreenshotSystem Create()
        {
            return new ScreenshotSystem();
        }

        /** Take a screeenshot.
         */
        public void TakeScreenshot()
        {
            var screenshotPath = GetNextScreenshotPath();
            Application.CaptureScreenshot(screenshotPath);
            m_screenshotPaths.Add(screenshotPath);
        }

        #endregion

        /// PRIVATE METHODS

        #region Private Methods
        private ScreenshotSystem() 
        {
            // Create 'Screenshots' folder if it doesn't exist.
            if (!Directory.Exists(m_screenshotsFolderPath))
            {
                Directory.CreateDirectory(m_screenshotsFolderPath);
            }

            // Existing screenshots are counted so that new names carry on from them; the regex
            // runs on the full path and allows any digit count.
            m_screenshotPaths = Directory.GetFiles(m_screenshotsFolderPath).Where(
                filename => Regex.Match(filename, c_screenshotFileRegexPattern).Success
                ).ToList();
        }

        private string GetNextScreenshotPath()
        {
            // The next index is the count of known screenshots. With files 0 to 2 present, the
            // next is screenshot_3.png. A gap in the numbering would make this name an existing
            // file, so the index moves on past names that are taken.
            int index = m_screenshotPaths.Count;
            while (File.Exists(Path.Combine(m_screenshotsFolderPath, c_screenshotFileFormatString.FormatInvariant(index))))
            {
                ++index;
            }
            return Path.Combine(m_screenshotsFolderPath, c_screenshotFileFormatString.FormatInvariant(index));
        }

        private static string m_screenshotsFolderPath = Path.Combine(
                UnityEngine.Application.streamingAssetsPath, "Screenshots");

        private const string c_screenshotFileRegexPattern = @"screenshot_\d+.png$";
        private const string c_screenshotFileFormatString = @"screenshot_{0}.png";

        private List<string> m_screenshotPaths = new List<string>();

        #endregion
    }
}
