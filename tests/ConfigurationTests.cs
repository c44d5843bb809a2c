/*
 * Checks two configuration behaviours of Group1Component: LoadConfiguration rereads the
 * SupportsMoveUpdates setting on every call, and ProcessMoves answers with an Error result that
 * has code 0, whose message is also left in the component's Error property.
 */
using Welririx.Core;
using Xunit;

namespace Welririx.Resources.Tests
{
	public class ConfigurationTests
	{
		[Fact]
		public void LoadConfigurationTakesSupportsMoveUpdatesFromTheSettings()
		{
			Group1Component component = new Group1Component();
			Settings.Use("SupportsMoveUpdates", "true");

			Assert.True(component.LoadConfiguration().IsSuccess);
			Assert.True(component.SupportsMoveUpdates);

			Settings.Use("SupportsMoveUpdates", "false");
			// Reloading on the same instance must replace the earlier true value, so a stale
			// cached setting would fail here.
			component.LoadConfiguration();
			Assert.False(component.SupportsMoveUpdates);
		}

		[Fact]
		public void ProcessMovesAnswersThatMoveUpdatesAreNotImplemented()
		{
			Group1Component component = new Group1Component();

			Result result = component.ProcessMoves(null, null);

			Assert.Equal(ResultSeverity.Error, result.Severity);
			Assert.Equal(0, result.Code);
			Assert.Equal("Move Update functionality is not implemented for Group1 application", result.Message);
			Assert.Equal(result.Message, component.Error);
		}
	}
}
