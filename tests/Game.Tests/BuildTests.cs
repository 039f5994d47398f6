using Xunit;

namespace Game.Tests
{
    public class BuildTests
    {
        [Fact]
        public void RailGameIdKeepsItsValue()
        {
            var id = new rail.RailGameID { id_ = 7 };
            Assert.Equal(7UL, id.id_);
        }
    }
}
