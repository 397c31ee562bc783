/*
 * Runs timed tweens as components. A Blueprint holds an action type name, duration, delay, easing,
 * repeat mode, callbacks and named parameters, and AddAction turns it into a component of that
 * type on a target, copies the blueprint in and registers it in a shared static list. Each frame,
 * Update waits out the start delay and fires onStart once. apply then turns elapsed time into an
 * eased alpha for the callbacks, and updateTime advances time and handles pass ends, repeats and
 * ping-pong. complete and stop run their callbacks, then unregister and destroy the component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class jjAction : MonoBehaviour {
	
	public delegate void FloatCallback(float f);
    public delegate float EasingFunction(float t);
    public delegate void EmptyCallback();
    public delegate void Vector2Callback(Vector2 vector2);
    public delegate void Vector3Callback(Vector3 vector3);
    public delegate void ColorCallback(Color color);

	public enum EaseType {
		Linear, 
        SinIn, SinOut, SinInOut, 
        Pow2, Pow3, 
        Smooth, Smoother, 
        BounceIn, BounceOut, BounceInOut
	}
	
    public enum RepeatType {
        Once, Finite, Infinite, FinitePingPong, InfinitePingPong
    }
	
	private const float HalfPI = Mathf.PI / 2f;

    /// <summary>
    /// Every action made by AddAction on any object, shared across scenes; PauseAll and ResumeAll
    /// walk it, and DestroyAction removes entries by id.
    /// </summary>
    private static List<jjAction> activeActions = new List<jjAction>();
    /// <summary>
    /// Next id to hand out; it grows by one per AddAction, which gives each registered action its
    /// own id for DestroyAction to match.
    /// </summary>
    private static int lastId = 0;

    /// <summary>
    /// Stays -1 until AddAction calls setId.
    /// </summary>
    private int id = -1;

    private Blueprint blueprint;

    /// <summary>
    /// Seconds of start delay elapsed so far, not the delay length, which lives in blueprint.delay.
    /// </summary>
    private float delay;
    private bool delaying;
	
    /// <summary>
    /// Seconds elapsed in the current pass, reset to 0 on each repeat; apply divides it by the
    /// duration.
    /// </summary>
    private float time;
    private float alpha;

    private EasingFunction easingFunction = Linear;

    /// <summary>
    /// Under Finite this counts finished passes; under FinitePingPong it counts finished
    /// forward-and-back pairs.
    /// </summary>
    private int repetitionsCounter;
    /// <summary>
    /// True while a ping-pong pass runs in reverse, so apply eases 1 - t instead of t.
    /// </summary>
    private bool backwards;

    private bool paused;
    private bool completed;
    private bool onStartCalled;

    /// <summary>
    /// Subclass hooks, run before the blueprint's own onUpdate and onComplete.
    /// </summary>
    protected FloatCallback onProtectedUpdateCallback;
    protected EmptyCallback onProtectedComplete;
	
	/*
	 * 
	 * Main Methods
	 * 
	 */
    public static jjAction AddAction(GameObject target, Blueprint actionBlueprint) {
        // AddComponent runs the new component's Awake before it returns, so Awake's defaults are
        // in place before the blueprint and easing below overwrite them, and before any Update.
        jjAction action = AttachActionToTarget(target, actionBlueprint);
		
		// Stores a copy, so later changes to actionBlueprint do not reach this running action.
		action.setBlueprint(actionBlueprint);
        action.setEasingFunction(actionBlueprint.easeType);
		
		activeActions.Add(action);
		action.setId(lastId++);
		
		return action;
    }
	
	/// <summary>
	/// Creates one separate action per blueprint on the same target; they run side by side, each on
	/// its own clock, and an empty list returns an empty array.
	/// </summary>
	public static jjAction[] Add(GameObject target, params Blueprint[] actionBlueprints) {
		jjAction[] actions = new jjAction[actionBlueprints.Length];
		
		for(int i = 0; i < actionBlueprints.Length; i++)
			actions[i] = AddAction(target, actionBlueprints[i]);
			
		return actions;
	}
	
	private static jjAction AttachActionToTarget(GameObject target, Blueprint actionBlueprint) {
        // Type.GetType with a bare name searches the calling assembly and the core library, so the
        // action string must match a class name there, such as "jjAction" for Wait.
        Type type = Type.GetType(actionBlueprint.action);
        if (type == null) {
            Debug.LogError("Action type " + actionBlueprint.action + " not found.");
            return null;
        }
        // jjAction itself is accepted, which Wait relies on: a base action only counts time and
        // fires callbacks.
        if (!type.IsSubclassOf(typeof(jjAction)) && type != typeof(jjAction)) {
            Debug.LogError("Action type must be subclass of jjAction.");
            return null;
        }
		return target.AddComponent(type) as jjAction;
	}
	
	public static void DestroyAction(jjAction action) {
		// Matches by id, not by reference; removing an id already gone does nothing, so the calls
		// from complete, stop and OnDestroy can overlap.
		activeActions.RemoveAll(item => item.getId() == action.getId());
	}
	
	public static void PauseAll() {
		// The null check skips components Unity has already destroyed, since destroyed objects
		// compare equal to null.
		for(int i = 0; i < activeActions.Count; i++)
			if(activeActions[i] != null)
				activeActions[i].setPaused(true);
	}
	
	public static void ResumeAll() {		
		for(int i = 0; i < activeActions.Count; i++)
			if(activeActions[i] != null)
				activeActions[i].setPaused(false);
	}
	
	/// <summary>
	/// Destroys the components directly without calling onStop; OnDestroy takes them out of
	/// activeActions.
	/// </summary>
	public static void ClearGameObject(GameObject gameObject) {
		jjAction[] actions = gameObject.GetComponents<jjAction>();
		foreach(jjAction action in actions) Destroy(action);
	}
	
	/*
	 * 
	 * Easing functions
	 * 
	 */
	private static float Linear(float t) {
		return t;
	}
	 // Sinusoidal
	private static float SinIn(float t) {
		// Rises fastest at the start: SinIn(0.5) = sin(pi/4) ≈ 0.707.
		return Mathf.Sin(HalfPI * t);
	}
	private static float SinOut(float t) {
		// Rises slowest at the start: SinOut(0.5) = sin(-pi/4) + 1 ≈ 0.293.
		return Mathf.Sin(HalfPI * (t - 1f)) + 1f;
	}
    private static float SinInOut(float t) {
        // Half a sine period shifted to run from 0 to 1; it is symmetric, so SinInOut(0.5) = 0.5.
        return .5f * Mathf.Sin(Mathf.PI * t - HalfPI) + .5f;
    }
	 // Power
    private static float Pow2(float t) {
		return t * t;
	}
	private static float Pow3(float t) {
		return t * t * t;
	}
    private static float Smooth(float t) {
        // Smoothstep, 3t² - 2t³, flat at both ends; Smooth(0.5) = 0.25 * 2 = 0.5.
        return t * t * (3 - 2 * t);
    }
    private static float Smoother(float t) {
        // 6t⁵ - 15t⁴ + 10t³ in nested form, also flat at both ends; Smoother(0.5) = 0.125 * 4 =
        // 0.5.
        return t * t * t * (t * (6 * t - 15) + 10);
    }
    private static float BounceIn(float t) {
        // Each segment factors as s(t - a)(t - b), an arch above zero between two roots because s
        // is negative. The hops on 0–0.1, 0.1–0.3 and 0.3–0.6 peak at 0.03, 0.12 and 0.27.
        float s = -12;
        float k = -100f / 24;

        if(t < 0.1f)
            return s * t * t - s / 10 * t;

        if(t < 0.3f)
            return s * t * t - 2 * s / 5 * t + 0.03f * s;

        if(t < 0.6f)
            return s * t * t - 9 * s / 10 * t + 0.18f * s;

        // The last arch, k(t - 0.6)(t - 1.6), rises from 0 at t = 0.6 to -0.24k = 1 at t = 1.
        return (k * t * t - 11 * k / 5 * t + 0.96f * k);
    }
    private static float BounceOut(float t) {
        // BounceIn mirrored on both axes, so the hops come at the end, just under 1:
        // BounceOut(0.95) = 1 - BounceIn(0.05) = 0.97.
        return -BounceIn(-(t - 1)) + 1;
    }
    private static float BounceInOut(float t) {
        // Squeezes BounceIn into the first half and BounceOut into the second, each at half
        // height; both sides meet at 0.5 when t = 0.5.
        if(t < 0.5f)
            return 0.5f * BounceIn(2 * t);
        else
            return 0.5f * BounceOut(2 * t - 1) + 0.5f;
    }
	
    /*
	 * 
	 * Preset Actions
	 * 
	 */
	public static Blueprint ValueFromTo(float from, float to, FloatCallback onValueUpdate) {
        // With a duration of 0, apply uses t = 1, so the value jumps to its end on the first
        // running frame.
        return ValueFromTo(from, to, 0f, onValueUpdate, EaseType.Linear);
    }
    public static Blueprint ValueFromTo(float from, float to, float duration, FloatCallback onValueUpdate) {
        return ValueFromTo(from, to, duration, onValueUpdate, EaseType.Linear);
    }
    public static Blueprint ValueFromTo(float from, float to, float duration, FloatCallback onValueUpdate, EaseType easeType) {
		// Named parameters go into extraParams, and getParam finds them only by exactly these
		// keys.
		return new Blueprint("ValueFromTo")
			.setDuration(duration)
			.setEaseType(easeType)
			.addParam("from", from)
			.addParam("to", to)
            .addParam("onValueUpdate", onValueUpdate);
	}
	
	public static Blueprint Wait(float duration) {
		// Names jjAction itself, so the action just waits out its duration; chain setOnComplete
		// onto it to run something afterwards.
		return new Blueprint("jjAction").setDuration(duration);
	}

    public static Blueprint Sequence(params Blueprint[] actions) {
        // Fixed duration of 1 whatever the inner durations; the array is stored as a single
        // parameter, and the blueprint copy keeps the same array reference.
        return new Blueprint("Sequence").setDuration(1f).addParam("actions", actions);
    }
	
	public static Blueprint Vector2FromTo(Vector2 from, Vector2 to, float duration, Vector2Callback onVectorUpdate, EaseType easeType) {
		return new Blueprint("Vector2FromTo")
			.setDuration(duration)
			.setEaseType(easeType)
			.addParam("from", from)
			.addParam("to", to)
			.addParam("onVectorUpdate", onVectorUpdate);
	}

	public static Blueprint Vector3FromTo(Vector3 from, Vector3 to, float duration, Vector3Callback onVectorUpdate, EaseType easeType) {
		return new Blueprint("Vector3FromTo")
			.setDuration(duration)
			.setEaseType(easeType)
			.addParam("from", from)
			.addParam("to", to)
			.addParam("onVectorUpdate", onVectorUpdate);
	}
	
	public static Blueprint ColorFromTo(Color from, Color to, ColorCallback onColorUpdate) {
		return ColorFromTo(from, to, 0f, onColorUpdate, EaseType.Linear);
	}
	public static Blueprint ColorFromTo(Color from, Color to, float duration, ColorCallback onColorUpdate) {
		return ColorFromTo(from, to, duration, onColorUpdate, EaseType.Linear);
	}
	public static Blueprint ColorFromTo(Color from, Color to, float duration, ColorCallback onColorUpdate, EaseType easeType) {
		return new Blueprint("ColorFromTo")
			.setDuration(duration)
			.setEaseType(easeType)
			.addParam("from", from)
			.addParam("to", to)
			.addParam("onColorUpdate", onColorUpdate);
	}

    /* FadeColor - Parameters
        color (Color): Sets the fade color
        fadeType (String): Options: "in" or "out"                   (fade in or out)
        resetStartAlpha (bool): Set true or false
        onColorUpdate (ColorCallback): Callback onColorUpdate()
        */

	public static Blueprint FadeInColor(Color color, float duration, EaseType easeType, ColorCallback onColorUpdate) {
		
        // resetStartAlpha is true for both colour fades, while the image fades below pass false.
        return new Blueprint("FadeColor")
            .setDuration(duration)
            .setEaseType(easeType)
            .addParam("color", color)
            .addParam("fadeType", "in")
            .addParam("resetStartAlpha", true)
            .addParam("onColorUpdate", onColorUpdate);
    }
    public static Blueprint FadeOutColor(Color color, float duration, EaseType easeType, ColorCallback onColorUpdate) {
		
        return new Blueprint("FadeColor")
            .setDuration(duration)
            .setEaseType(easeType)
            .addParam("color", color)
            .addParam("fadeType", "out")
            .addParam("resetStartAlpha", true)
            .addParam("onColorUpdate", onColorUpdate);
	}

    public static Blueprint MoveTo(float x, float y, float z, float duration = 0, EaseType easeType = EaseType.Linear, bool localPosition = true) {
		return MoveTo(new Vector3(x, y, z), duration, easeType, localPosition);
	}
    public static Blueprint MoveTo(Vector3 to, float duration = 0, EaseType easeType = EaseType.Linear, bool localPosition = true) {
		return new Blueprint("MoveTo")
			.setDuration(duration)
			.setEaseType(easeType)
			.addParam("to", to)
			.addParam("localPosition", localPosition);
	}

    public static Blueprint MoveBy(Vector3 moveBy, float duration = 0f, EaseType easeType = EaseType.Linear, bool localPosition = true) {
		return new Blueprint("MoveBy")
			.setDuration(duration)
			.setEaseType(easeType)
			.addParam("moveBy", moveBy)
			.addParam("localPosition", localPosition);
	}

    public static Blueprint ScaleTo(Vector3 to, float duration = 0, EaseType easeType = EaseType.Linear) {
		return new Blueprint("ScaleTo")
			.setDuration(duration)
			.setEaseType(easeType)
			.addParam("to", to);
	}
    public static Blueprint ScaleBy(Vector3 by, float duration = 0, EaseType easeType = EaseType.Linear) {
		return new Blueprint("ScaleBy")
			.setDuration(duration)
			.setEaseType(easeType)
			.addParam("by", by);
	}

    public static Blueprint ColorToImage(Color to, float duration = 0, EaseType easeType = EaseType.Linear) {
		return new Blueprint("ColorToImage")
			.setDuration(duration)
			.setEaseType(easeType)
			.addParam("to", to);
	}

    public static Blueprint FadeInImage(float duration = 0, EaseType easeType = EaseType.Linear) {
        return new Blueprint("FadeImage")
			.setDuration(duration)
			.setEaseType(easeType)
            .setDuration(duration)
            .setEaseType(easeType)
            .addParam("fadeType", "in")
            .addParam("resetStartAlpha", false);
	}
    public static Blueprint FadeOutImage(float duration = 0, EaseType easeType = EaseType.Linear) {
        return new Blueprint("FadeImage")
			.setDuration(duration)
			.setEaseType(easeType)
            .setDuration(duration)
            .setEaseType(easeType)
            .addParam("fadeType", "out")
            .addParam("resetStartAlpha", false);
	}

    /// <summary>
    /// Builder for an action's settings; each setter returns the same instance so calls chain, and
    /// AddAction works from a copy of it.
    /// </summary>
    public class Blueprint {
        public string action;
        public float duration;
        public float delay;
        public EaseType easeType;
        /// <summary>
        /// Defaults to Once, the first enum value, so an action runs one pass unless told
        /// otherwise.
        /// </summary>
        public RepeatType repeatType;
        /// <summary>
        /// Read only by Finite and FinitePingPong.
        /// </summary>
        public int repetitions;
        public FloatCallback onUpdate;
        public EmptyCallback onStart;
        public EmptyCallback onResume;
        public EmptyCallback onPause;
        public EmptyCallback onStop;
        public EmptyCallback onComplete;
        public EmptyCallback onRepeatComplete;
        public Dictionary<string, object> extraParams = new Dictionary<string, object>();

        public Blueprint(string action) {
            this.action = action;
        }

        /// <summary>
        /// Used by setBlueprint. Fields and delegates are copied, and extraParams gets a new
        /// dictionary holding the same value objects, so keys added on either side stay separate
        /// but a shared array or object does not.
        /// </summary>
        public Blueprint(Blueprint copy) : this(copy.action) {
            duration = copy.duration;
            delay = copy.delay;
            easeType = copy.easeType;
            repeatType = copy.repeatType;
            repetitions = copy.repetitions;
            onUpdate = copy.onUpdate;
            onStart = copy.onStart;
            onResume = copy.onResume;
            onPause = copy.onPause;
            onStop = copy.onStop;
            onComplete = copy.onComplete;
            onRepeatComplete = copy.onRepeatComplete;
            foreach(var pair in copy.extraParams) extraParams[pair.Key] = pair.Value;
        }

        public Blueprint addParam(string name, object value) {
            // Indexer assignment, so giving the same name twice keeps the last value instead of
            // throwing.
            extraParams[name] = value;
            return this;
        }

        public Blueprint setDuration(float duration) {
            this.duration = duration;
            return this;
        }

        public Blueprint setStartDelay(float startDelay) {
            this.delay = startDelay;
            return this;
        }

        public Blueprint setEaseType(EaseType easeType) {
            this.easeType = easeType;
            return this;
        }

        public Blueprint setRepeatType(RepeatType repeatType) {
            this.repeatType = repeatType;
            return this;
        }

        public Blueprint setRepetitions(int repetitions) {
            this.repetitions = repetitions;
            return this;
        }

        public Blueprint setOnUpdate(FloatCallback onUpdate) {
            this.onUpdate = onUpdate;
            return this;
        }

        public Blueprint setOnStart(EmptyCallback onStart) {
            this.onStart = onStart;
            return this;
        }

        public Blueprint setOnComplete(EmptyCallback onComplete) {
            this.onComplete = onComplete;
            return this;
        }

        public Blueprint setOnPause(EmptyCallback onPause) {
            this.onPause = onPause;
            return this;
        }

        public Blueprint setOnStop(EmptyCallback onStop) {
            this.onStop = onStop;
            return this;
        }

        public Blueprint setOnResume(EmptyCallback onResume) {
            this.onResume = onResume;
            return this;
        }

        public Blueprint setOnRepeatComplete(EmptyCallback onRepeatComplete) {
            this.onRepeatComplete = onRepeatComplete;
            return this;
        }
    }
	
	
	
	/*
	 * 
	 * Implementation
	 * 
	 */
	
	void Awake() {
        // Puts the run state at its start: delay counting on, clock and alpha at 0, linear easing,
        // forward pass, not paused.
        delay = 0f;
		delaying = true;
		
        time = 0f;
		alpha = 0f;
        easingFunction = Linear;
		
		repetitionsCounter = 0;
		backwards = false;

		paused = false;
		completed = false;
		onStartCalled = false;
    }
	
	void Update() {
		// Nothing advances while paused or after completion; completed also covers the rest of the
		// frame before Unity removes a destroyed component.
		if (!paused && !completed) {
			// A delay of 0 or less skips the wait. Otherwise the frame that reaches
			// blueprint.delay only clears delaying and returns. Example: delay 0.5 with 0.2 s
			// frames waits at 0.2, 0.4 and 0.6, and the fourth frame applies.
			if (blueprint.delay > 0 && delaying) {
				delay += Time.deltaTime;
				
				if (delay >= blueprint.delay) 
                    delaying = false;
				
				return;
			}
			
			// onStartCalled is set only when a callback exists, so an onStart added later through
			// setOnStart still fires once, on the next running frame.
			if (!onStartCalled && blueprint.onStart != null) {
				onStartCalled = true;
				blueprint.onStart();
			}
			
			// apply runs before the clock moves, so the first running frame shows t = 0, or t = 1
			// when the duration is 0.
			apply();
			updateTime();
		}
    }
	
	private void apply() {
		// Defaults to 1, so a zero or negative duration always gives the end value.
		float t = 1;
		
        // Not clamped here; updateTime clamps time to duration before the last apply of a pass, so
        // the pass ends on exactly easing(1), or easing(0) in reverse.
        if(blueprint.duration > 0)
            t = time / blueprint.duration;
		
		if(!backwards)
			alpha = easingFunction(t);
		else
			alpha = easingFunction(1 - t);
		
        if(onProtectedUpdateCallback != null)
            onProtectedUpdateCallback(alpha);
		
        if(blueprint.onUpdate != null)
            blueprint.onUpdate(alpha);
    }
	
	private void updateTime() {
		time += Time.deltaTime;
		
        // A pass ends once time reaches duration. The clamp and second apply deliver the end value
        // even when a large deltaTime overshoots, and with duration 0 this is true on the first
        // running frame.
        if(time >= blueprint.duration) {
            time = blueprint.duration;
			
			apply();
			
			if(blueprint.repeatType == RepeatType.Once) {
				complete();
			} else if(blueprint.repeatType == RepeatType.Finite) {
				// With repetitions 3, the counter reaches 1, 2, then 3 and completes, so
				// onRepeatComplete fires twice; a value of 0 or less never equals the counter, and
				// passes repeat until stop.
				repetitionsCounter++;
				
				if(repetitionsCounter == blueprint.repetitions) {
					complete();
				} else {
					time = 0f;
					
					if(blueprint.onRepeatComplete != null) blueprint.onRepeatComplete();
				}
			} else if(blueprint.repeatType == RepeatType.Infinite) {
				time = 0f;
				
				if(blueprint.onRepeatComplete != null) blueprint.onRepeatComplete();
            } else if(blueprint.repeatType == RepeatType.FinitePingPong) {
                // Every turn fires onRepeatComplete, including the last one before complete. The
                // counter rises only after a reverse pass, so repetitions 2 runs forward, back,
                // forward, back.
                time = 0;

                if(blueprint.onRepeatComplete != null) blueprint.onRepeatComplete();

                if(backwards) {
                    repetitionsCounter++;

                    if(repetitionsCounter == blueprint.repetitions)
                        complete();
                }
				
				// Flips direction for the next pass, and apply then feeds easing(1 - t), retracing
				// the curve from its end.
				backwards = !backwards;
            } else if(blueprint.repeatType == RepeatType.InfinitePingPong) {
                time = 0;

                if(blueprint.onRepeatComplete != null) blueprint.onRepeatComplete();

                backwards = !backwards;
            }
        }
	}
	
	protected void complete() {
		// Set first so Update stops at once, since Destroy only takes effect at the end of the
		// frame.
		completed = true;
		
		// The subclass hook runs before the user's onComplete; onStop is not called on a normal
		// finish.
		if(onProtectedComplete != null) onProtectedComplete();
        if(blueprint.onComplete != null) blueprint.onComplete();
		
		DestroyAction(this);
		Destroy(this);
    }
	
	public void stop() {
		// Ends early with no final apply and no onComplete.
		if(blueprint.onStop != null) blueprint.onStop();
		
		DestroyAction(this);
		Destroy(this);
	}

	/// <summary>
	/// An action destroyed with its object, its scene or ClearGameObject leaves activeActions too.
	/// </summary>
	void OnDestroy() {
		DestroyAction(this);
	}
	
	/*
	 * 
	 * Setters
	 * 
	 */
	public void setId(int id) {
		this.id = id;
	}
	
	public void setBlueprint(Blueprint blueprint) {
        this.blueprint = new Blueprint(blueprint);
	}
	
	public void setDuration(float duration) {
		// The next apply divides the elapsed time by the new value, and a value at or below the
		// elapsed time ends the current pass in that frame's updateTime.
		blueprint.duration = duration;
	}
	
	public void setDelay(float delay) {
		// Sets the elapsed-delay counter, not the delay length: setDelay(0.5) with blueprint.delay
		// 2 leaves 1.5 seconds to wait.
		this.delay = delay;
	}

    public void setEasingFunction(EasingFunction easingFunction) {
        this.easingFunction = easingFunction;
    }

    public void setEasingFunction(EaseType easeType) {
        switch(easeType) {
            case EaseType.Linear:
            // Any value not listed falls back to Linear through default.
            default:
                setEasingFunction(Linear);
                break;
            case EaseType.SinIn:
                setEasingFunction(SinIn);
                break;
            case EaseType.SinOut:
                setEasingFunction(SinOut);
                break;
            case EaseType.SinInOut:
                setEasingFunction(SinInOut);
                break;
            case EaseType.Pow2:
                setEasingFunction(Pow2);
                break;
            case EaseType.Pow3:
                setEasingFunction(Pow3);
                break;
            case EaseType.Smooth:
                setEasingFunction(Smooth);
                break;
            case EaseType.Smoother:
                setEasingFunction(Smoother);
                break;
            case EaseType.BounceIn:
                setEasingFunction(BounceIn);
                break;
            case EaseType.BounceOut:
                setEasingFunction(BounceOut);
                break;
            case EaseType.BounceInOut:
                setEasingFunction(BounceInOut);
                break;
        }
    }
	
	public void setRepeatType(RepeatType repeatType) {
		blueprint.repeatType = repeatType;
	}
	
	public void setRepetitions(int repetitions) {
		blueprint.repetitions = repetitions;
	}
	
	public void setPaused(bool paused) {
		// The callbacks fire on every call, even when the state does not change, so PauseAll twice
		// calls onPause twice.
		this.paused = paused;
		
		if(paused) {
		    if(blueprint.onPause != null)
		        blueprint.onPause();
		} else {
			if(blueprint.onResume != null)
                blueprint.onResume();
		}
	}
	
	public void setParams(Dictionary<string, object> extraParams) {
		// Replaces the dictionary by reference, so getParam sees any later edits the caller makes
		// to it.
		blueprint.extraParams = extraParams;
	}
	
	public void setOnUpdate(FloatCallback onUpdateCallback) {
		blueprint.onUpdate = onUpdateCallback;
	}
	
	public void setOnProtectedUpdate(FloatCallback onProtectedUpdateCallback) {
		this.onProtectedUpdateCallback = onProtectedUpdateCallback;
	}
	
	public void setOnStart(EmptyCallback onStart) {
		blueprint.onStart = onStart;
	}
	
	public void setOnComplete(EmptyCallback onComplete) {
		blueprint.onComplete = onComplete;
	}

    public void setOnProtectedComplete(EmptyCallback onProtectedComplete) {
        this.onProtectedComplete = onProtectedComplete;
    }

	public void setOnPause(EmptyCallback onPause) {
		blueprint.onPause = onPause;
	}

	public void setOnResume(EmptyCallback onResume) {
		blueprint.onResume = onResume;
	}

	public void setOnStop(EmptyCallback onStop) {
		blueprint.onStop = onStop;
	}
	
	public void setOnRepeatCompleteCallback(EmptyCallback onRepeatComplete) {
		blueprint.onRepeatComplete = onRepeatComplete;
	}
	
	/*
	 * 
	 * Getters
	 * 
	 */
	public object getParam(string name) {
		// Dictionary indexer: a missing name throws KeyNotFoundException.
		return blueprint.extraParams[name];		
	}
	
	public int getId() {
		return id;
	}
	
	public float getDuration() {
		return blueprint.duration;
	}
	
	public int getRepetitions() {
		return blueprint.repetitions;
	}
	
	public bool isPaused() {
		return paused;
    }
}
