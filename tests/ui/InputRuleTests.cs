/*
 * Checks that a text field built by X.Input shows its string variable after a frame, including
 * after the variable is set to an empty string.
 */
using TMPro;
using ui.x;
using ui.x.prop;
using Xunit;

namespace Game.Tests.ui
{
    /// <summary>The text field node and its variable.</summary>
    [Collection("ui")]
    public class InputRuleTests
    {
        [Fact]
        public void TheVariableShowsInTheField()
        {
            var text = new AVar<string>("a");
            var field = UiScene.Add(X.Input(text, 300, 60));
            UiScene.Frame();
            // The shown text is read from the TMP_InputField on the node's engine object.
            var input = UiScene.Rt(field).GetComponent<TMP_InputField>();
            Assert.Equal("a", input.text);

            text.Set("");
            UiScene.Frame();
            Assert.Equal("", input.text);
            field.Destroy();
        }
    }
}
