/*
 * Turns a slash-separated layout string into positioned images, resolving each entry's number and
 * type to an EXPORTID through a Firebird query on one connection per call. ParseLayoutDefinition
 * collects the rectangles, finds the layout's furthest right and bottom edges, and scales every
 * rectangle by one factor so the layout fits the requested canvas with its proportions kept.
 * GetListOfImageIds walks the same entries with the same regex and lookup but returns only the
 * ids, in entry order. Both methods rely on the configuration given to the constructor to open a
 * connection for the practice id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using Lordatec.DigitalDiagnostics.Applications.MobileConnect.DBSWINConnector.Database;
using Lordatec.DigitalDiagnostics.Applications.MobileConnect.Interfaces.PlugIn;
using FirebirdSql.Data.FirebirdClient;
using log4net;

namespace Lordatec.DigitalDiagnostics.Applications.MobileConnect.DBSWINConnector.Layout.Implementation
{
    internal class LayoutDataParserOldFormat : IParseLayoutData
    {
        /// <summary>
        /// The pattern is not anchored, so Match finds the first fitting substring in a segment and
        /// tolerates spaces around the slashes; the digit groups use *, so an empty coordinate
        /// group makes int.Parse throw a FormatException.
        /// </summary>
        private readonly Regex _regex = new Regex("(?<vorgNr>[0-9]*)_(?<typ>[A-Z]*);(?<int>[0-9]*)%(?<x1>[0-9]*);(?<y1>[0-9]*);(?<x2>[0-9]*);(?<y2>[0-9]*)");

        /// <summary>
        /// A null configuration is rejected here, so the failure surfaces at construction rather
        /// than on the first parse.
        /// </summary>
        public LayoutDataParserOldFormat(IProvideDatabaseConfiguration databaseConfiguration)
        {
            Logger = LogManager.GetLogger(typeof(LayoutDataParserOldFormat));
            if (databaseConfiguration == null)
            {
                throw new ArgumentNullException("databaseConfiguration");
            }

            DatabaseConfiguration = databaseConfiguration;
        }

        private ILog Logger { get; set; }
        
        private IProvideDatabaseConfiguration DatabaseConfiguration { get; set; }

        /// <summary>
        /// Parses a layout definition in the old format into a LayoutData object model.
        /// </summary>
        /// <param name="layoutDefinition">
        /// The layout definition has the form 
        /// &lt;VorgangsNr&gt;_&lt;XRAY|OTHER&gt;;&lt;int&gt;%&lt;x1&gt;;&lt;y1&gt;;&lt;x2&gt;;&lt;y2&gt; / ...
        /// e.g. 2_OTHER;162%175;381;679;328 / 3_XRAY;38%282;428;307;328
        /// </param>
        /// <param name="canvasSize">The size of the resultant layout.</param>
        /// <param name="practiceId">Support for multiple databases.</param>
        public LayoutData ParseLayoutDefinition(string layoutDefinition, Size canvasSize, string practiceId)
        {
            var layoutData = new LayoutData();

            // One open connection serves every lookup in the loop and is disposed when the block
            // ends, also when a lookup throws.
            using (var connection = DatabaseConfiguration.GetConnection(practiceId))
            {
                connection.Open();

                foreach (string definition in layoutDefinition.Split('/'))
                {
                    var match = _regex.Match(definition);
                    // Segments that don't fit the pattern are skipped without logging, so they
                    // neither appear in the result nor affect scaling.
                    if (match.Success)
                    {
                        var vorgNr = match.Groups["vorgNr"].Value;
                        var typ = match.Groups["typ"].Value;
                        var x1 = int.Parse(match.Groups["x1"].Value);
                        var y1 = int.Parse(match.Groups["y1"].Value);
                        var x2 = int.Parse(match.Groups["x2"].Value);
                        var y2 = int.Parse(match.Groups["y2"].Value);

                        // XRAY maps to ITYP 1 and any other type letters to 0; x2 and y2 are
                        // stored as Width and Height, and the edge search below adds them to Left
                        // and Top.
                        var layoutImage = new LayoutImage()
                        {
                            DatabaseId = GetExportIDFromVorgNrAndItyp(vorgNr, (typ == "XRAY" ? 1 : 0), connection),
                            Left = x1,
                            Top = y1,
                            Width = x2,
                            Height = y2,
                        };

                        layoutData.Add(layoutImage);
                    }
                }
            }

            // With the documented example the first entry reaches 854 right and 709 down, the
            // second 589 and 756, so the extent becomes 854 by 756.
            int biggestWidth = -1;
            int biggestHeight = -1;

            foreach (var image in layoutData)
            {
                if (image.Top + image.Height > biggestHeight)
                {
                    biggestHeight = image.Top + image.Height;
                }

                if (image.Left + image.Width > biggestWidth)
                {
                    biggestWidth = image.Left + image.Width;
                }
            }

            var canvasWidth = (float)canvasSize.Width;
            var canvasHeight = (float)canvasSize.Height;

            var factorWidth = canvasWidth / biggestWidth;
            var factorHeight = canvasHeight / biggestHeight;
            // Example: a 1000x500 canvas gives factorWidth 1000/854 ≈ 1.171, but 756 × 1.171 ≈ 885
            // exceeds 500, so factor becomes 500/756 ≈ 0.661.
            var factor = factorWidth;

            // Use the height factor if the width factor makes the layout too high.
            if (biggestHeight * factor > canvasHeight)
            {
                factor = factorHeight; 
            }

            // Position and size share one factor so relative placement is kept; the int casts
            // truncate, so scaled edges can fall up to a pixel short.
            foreach (var image in layoutData)
            {
                image.Top = (int)(image.Top * factor);
                image.Left = (int)(image.Left * factor);

                image.Height = (int)(image.Height * factor);
                image.Width = (int)(image.Width * factor);
            }

            return layoutData;
        }

        /// <summary>
        /// Repeats the splitting, matching and lookup of ParseLayoutDefinition without reading
        /// coordinates, so ids follow the order of matching segments.
        /// </summary>
        public IEnumerable<string> GetListOfImageIds(string layoutDefinition, string practiceId)
        {
            var databaseIds = new List<string>();
            using (var connection = DatabaseConfiguration.GetConnection(practiceId))
            {
                connection.Open();

                foreach (string definition in layoutDefinition.Split('/'))
                {
                    var match = _regex.Match(definition);
                    if (match.Success)
                    {
                        var vorgNr = match.Groups["vorgNr"].Value;
                        var typ = match.Groups["typ"].Value;

                        databaseIds.Add(GetExportIDFromVorgNrAndItyp(vorgNr, (typ == "XRAY" ? 1 : 0), connection));
                    }
                }
            }

            return databaseIds;
        }

        /// <summary>
        /// Runs a parameterised query for the number and type and returns the EXPORTID of the first
        /// row read, as a string; further matching rows are ignored.
        /// </summary>
        private static string GetExportIDFromVorgNrAndItyp(string vorgNr, int iTyp, FbConnection connection)
        {
            using (var command = new FbCommand("SELECT * FROM XRAYVIDEO WHERE VORGNR = @vorgnr AND ITYP = @ityp", connection))
            {
                command.Parameters.AddWithValue("@vorgnr", vorgNr);
                command.Parameters.AddWithValue("@ityp", iTyp);

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        return reader["EXPORTID"].ToString();
                    }
                }
            }

            // Reached only when the reader yields no row; the exception leaves the caller's loop,
            // so one unresolved entry makes the whole parse or id list fail.
            throw new Exception(string.Format("Database entry vorgnr: {0}, ityp: {1} not found.", vorgNr, iTyp));
        }
    }
}
