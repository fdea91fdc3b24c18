/*
 * Keeps a table, keyed by version number, of changelog HTML fragments and of the matching
 * configuration panels. The static constructor fills both tables the first time the class is used.
 * ChangesSince and PanelsSince return the entries whose version is above a given last known
 * version, in ascending version order. CurrentVersion is the highest key in the HTML table.
 */
using BRANELOR.Kasse.Changelog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRANELOR.Kasse.Changelog
{
    public static class Data
    {
        static Dictionary<int, string> data;
        static Dictionary<int, IChangeLogPanel> panelData;

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so adding the same version twice fails the
        /// type initializer and every later use of Data.
        /// </summary>
        static Data()
        {
            data = new Dictionary<int, string>();
            panelData = new Dictionary<int, IChangeLogPanel>();

            data.Add(114, @"
            <h2>Update #114</h2>
            <h3>Features</h3>
            <ul>
                <li>QR-Code Version 2 vollständig unterstützt</li>
                <li>Changelog eingeführt</li>
                <li>Einrichtungsassitent kann bei Unternehmens- und Standortwahl mit der Enter-Taste fortgesetzt werden</li>
            </ul>
            <h3>Bugfixes</h3>
            <ul>
                <li>Fehler bei der Synchronisation von Rechnungen und Produkten wurden behoben</li>
                <li>Fehler bei der Synchronisation der Standort-EInstellungen wurden behoben</li>
                <li>Eine ungültige Logo-Datei führt nicht länger zum Absturz</li>
            </ul>
            ");
            // Each panel is created once here and kept, so every call to PanelsSince hands out
            // these same control instances.
            panelData.Add(114, new Version114Panel());

            data.Add(115, @"
            <h2>Update #115</h2>
            <h3>Bugfixes</h3>
            <ul>
                <li>Changelog wird nicht mehr bei jedem Start geladen</li>
            </ul>
            ");
            panelData.Add(115, new Version115Panel());

            data.Add(116, @"
            <h2>Update #116</h2>
            <h3>Bugfixes</h3>
            <ul>
                <li>Changelog wird nicht mehr bei jedem Start geladen</li>
                <li>Möglichkeit QR-Code Version 1 in den Standorteinstellungen zu erzwingen</li>
            </ul>
            ");
            panelData.Add(116, new Version116Panel());

            data.Add(120, @"
            <h2>Update #120</h2>
            <h3>Features</h3>
            <ul>
                <li>Überarbeitete Rechnungslegung</li>
            </ul>
            ");
            panelData.Add(120, new Version120Panel());

            data.Add(131, @"
            <h2>Update #131</h2>
            <h3>Features</h3>
            <ul>
                <li>Überarbeitete Rechnungslayouts</li>
            </ul>
            ");
            panelData.Add(131, new Version131Panel());
        }

        /// <summary>
        /// Highest version that has a fragment; with the entries below this is 131.
        /// </summary>
        public static int CurrentVersion => data.Keys.Max();

        /// <summary>
        /// Concatenates the fragments for every version from lastVersion + 1 up to CurrentVersion;
        /// missing numbers are skipped. Example: lastVersion 115 checks 116 to 131 and joins the
        /// fragments for 116, 120 and 131. If lastVersion is 131 or higher the loop never runs and
        /// the result is "".
        /// </summary>
        public static string ChangesSince(int lastVersion)
        {
            string result = "";
            for(int i = lastVersion + 1; i <= CurrentVersion; i++)
            {
                if(data.Keys.Contains(i))
                {
                    result += data[i];
                }
               
            }
            return result;
        }

        /// <summary>
        /// Same range and order as ChangesSince, but over the panel table, so the panels line up
        /// with the fragments shown for the same lastVersion. Returns an empty list when nothing is
        /// newer.
        /// </summary>
        public static List<IChangeLogPanel> PanelsSince(int lastVersion)
        {
            List<IChangeLogPanel> result = new List<IChangeLogPanel>();
            for (int i = lastVersion + 1; i <= CurrentVersion; i++)
            {
                if (panelData.Keys.Contains(i))
                {
                    result.Add(panelData[i]);
                }
            }
            return result;
        }
    }
}
