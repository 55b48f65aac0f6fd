namespace ui.q.gui;

/// <summary>
/// Editor of a holder's properties (see IPropHolder).
/// </summary>
public class PropEditor {
}
