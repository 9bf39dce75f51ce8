/*
 * Checks that VersionInfo's strings agree with its numbers: four parts for the version, major and
 * minor for SvnRepoString.
 */
using Version;
using Xunit;

namespace Tests
{
    public class VersionInfoTests
    {
        [Fact]
        public void StringsAgreeWithTheNumbers()
        {
            Assert.Equal(VersionInfo.VersionString, $"{VersionInfo.Major}.{VersionInfo.Minor}.{VersionInfo.Bug}.{VersionInfo.Revision}");
            Assert.Equal(VersionInfo.SvnRepoString, $"{VersionInfo.Major}.{VersionInfo.Minor}");
        }
    }
}
