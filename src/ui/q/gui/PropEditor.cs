namespace ui.q.gui;

/// <summary>
/// Editor of a holder's properties (see IPropHolder); nothing in the client opens one yet.
/// </summary>
public class PropEditor {
}
