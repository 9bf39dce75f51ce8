/*
 * Checks the connector against the shared test database: study lists per patient and culture,
 * layout scaling by one factor, image id lookup, skipping of unmatched segments and the error for
 * an unknown picture.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Xunit;

namespace Tests
{
    public class ConnectorTests
    {
        private static string Describe(Lordatec.DigitalDiagnostics.Applications.MobileConnect.Interfaces.PlugIn.Study study)
        {
            // Flattens a study to Id|Name|Date|view ids so whole lists compare as strings; e.g.
            // group 12 gives 12|Implant|5/1/2024|SV_12.
            return string.Join("|", study.Id, study.Name, study.Date, string.Join(",", study.Views.Select(view => view.Id)));
        }

        [Fact]
        public void GetStudiesGivesAllImagesThenThePatientsGroupsNewestFirst()
        {
            var studies = TestDatabase.Connector.Studies;
            var english = CultureInfo.GetCultureInfo("en-US");
            // The all-images entry with id 0 comes first, then patient 7's groups newest first:
            // 2024-05-01, 2024-03-07, 2023-01-02.
            Assert.Equal(
                new[] { "0|All images||", "12|Implant|5/1/2024|SV_12", "11|Check-up|3/7/2024|SV_11", "13|First visit|1/2/2023|SV_13" },
                studies.GetStudies("1", "7", english).Select(Describe));
            Assert.Equal(new[] { "0|All images||", "21|Check-up|6/1/2024|SV_21" }, studies.GetStudies("1", "8", english).Select(Describe));
        }

        [Fact]
        public void AnotherCultureGivesItsOwnNameAndDateFormat()
        {
            // Under de-DE both the all-images name and the date follow the culture: 2024-06-01
            // prints as 01.06.2024.
            var studies = TestDatabase.Connector.Studies.GetStudies("1", "8", CultureInfo.GetCultureInfo("de-DE")).ToList();
            Assert.Equal("Alle Bilder", studies[0].Name);
            Assert.Equal("01.06.2024", studies[1].Date);
        }

        [Theory]
        [InlineData(427, 1000)] // the width factor 0.5 fits the height
        [InlineData(1000, 378)] // the width factor would make the layout too high: the height factor 0.5 wins
        public void ParseLayoutDefinitionScalesEveryPictureByOneFactor(int width, int height)
        {
            // Both canvases end up with factor 0.5, so they expect the same placements; halved,
            // 679 and 328 become 339 and 164.
            var layout = TestDatabase.Connector.LayoutDataParser.ParseLayoutDefinition(TestDatabase.Layout, new Size(width, height), "1");
            Assert.Equal(
                new[] { "E-2 87 190 339 164", "E-3 141 214 153 164" },
                layout.Select(image => $"{image.DatabaseId} {image.Left} {image.Top} {image.Width} {image.Height}"));
        }

        [Fact]
        public void GetListOfImageIdsGivesTheExportIdsInOrder()
        {
            // The ids come from database rows, not from the definition text: picture 3 resolves to
            // E-3, not E-3-OTHER.
            Assert.Equal(new[] { "E-2", "E-3" }, TestDatabase.Connector.LayoutDataParser.GetListOfImageIds(TestDatabase.Layout, "1"));
        }

        [Fact]
        public void ASegmentThatDoesNotMatchIsSkipped()
        {
            // The first segment has no matching form and is dropped without error, while the
            // second still yields E-3.
            Assert.Equal(new[] { "E-3" }, TestDatabase.Connector.LayoutDataParser.GetListOfImageIds("no layout / 3_XRAY;38%282;428;307;328", "1"));
        }

        [Fact]
        public void AnUnknownPictureFailsTheParse()
        {
            // Picture 9 has no row in the test data; Assert.Throws demands exactly Exception, not
            // a subclass.
            var error = Assert.Throws<Exception>(() => TestDatabase.Connector.LayoutDataParser.ParseLayoutDefinition(TestDatabase.Layout + " / 9_XRAY;1%1;1;1;1", new Size(100, 100), "1"));
            Assert.Equal("Database entry vorgnr: 9, ityp: 1 not found.", error.Message);
        }
    }
}
