/*
 * Checks that DelegateCommand sends CanExecute and Execute to its delegates and raises
 * CanExecuteChanged with itself as sender.
 */
namespace MefBasic.Tests
{
    using MefBasic.Commans;
    using Xunit;

    public class DelegateCommandTests
    {
        [Fact]
        public void CanExecuteAndExecuteGoToTheDelegates()
        {
            object executed = null;
            var command = new DelegateCommand(p => executed = p, p => (int)p > 1);

            // With no predicate, CanExecute is true.
            Assert.True(new DelegateCommand(p => { }).CanExecute(0));
            Assert.False(command.CanExecute(1));
            Assert.True(command.CanExecute(2));
            command.Execute(5);
            Assert.Equal(5, executed);
            // A null execute delegate must not throw.
            new DelegateCommand(null).Execute(5);
        }

        [Fact]
        public void RaiseCanExecuteChangedRaisesTheEventWithTheCommandAsSender()
        {
            var command = new DelegateCommand(p => { });
            object sender = null;
            // Raising with no subscribers must not throw.
            command.RaiseCanExecuteChanged();
            command.CanExecuteChanged += (s, e) => sender = s;

            command.RaiseCanExecuteChanged();

            Assert.Same(command, sender);
        }
    }
}
