/// <summary>
/// Runs the "actions" blueprints one after another on this object, each started when the one
/// before completes, through copies, so the caller's blueprints stay as they were. Completes
/// when the last one does.
/// </summary>
public class Sequence : jjAction {

	void Start() {
		// Never times out on its own: only the last action completes it.
		setDuration (float.PositiveInfinity);
		Blueprint[] actions = (Blueprint[])getParam ("actions");
		EmptyCallback next = complete;
		for (int i = actions.Length - 1; i >= 0; i--) {
			Blueprint step = new Blueprint (actions [i]);
			EmptyCallback onComplete = step.onComplete, after = next;
			step.onComplete = delegate {
				if (onComplete != null) onComplete ();
				after ();
			};
			next = delegate { AddAction (gameObject, step); };
		}
		next ();
	}

}
