/*
 * Checks that ResourceStrings returns the expected text for one numbered entry of the program's
 * own string table.
 */
using Resources;
using Xunit;

namespace MSGDuplicatesRemover.Tests
{
    public class StringTableTests
    {
        [Fact]
        public void StringsAreReadFromTheProgramsOwnTable()
        {
            Assert.Equal("\\", ResourceStrings.GetString(5627));
        }
    }
}
