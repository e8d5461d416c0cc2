/*
 * Drives the character's look and placement. Frame-by-frame body animations (idle, jump, death)
 * share the currentAnimation slot, travel between scene placeholders runs in movingAnimation, and
 * the jump arc runs in flyingAnimation. The move and jump coroutines only write currentPosition
 * and flyVariable, and LateUpdate combines them into transform.position each frame while lowering
 * the shadow. Init must run before any move, because it finds the placeholders by scene object
 * name; Start calls it and places the character at the menu placeholder. isDeath freezes vertical
 * travel and suppresses the jump's completion callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class CharacterAnimation : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer body;

    [SerializeField]
    private SpriteRenderer brokenBike;

    [SerializeField]
    private AnimationCurve jampCurve;

    [SerializeField]
    private Transform shadow;


    private UIPlaceholder deathPlaceholder;
    private UIPlaceholder placeholerTopGame;
    private UIPlaceholder placeholerMiddleGame;
    private UIPlaceholder placeholerBottomGame;
    private UIPlaceholder middlePlaceholder;

    private UIPlaceholder currentUIPlaceholder;

    private Vector3 currentPosition = Vector3.zero;

    private Coroutine currentAnimation;
    private Coroutine movingAnimation;
    private Coroutine flyingAnimation;
    private Skin currentSkin;

    /// <summary>
    /// Current jump height, added to currentPosition.y in LateUpdate; zero on the ground.
    /// </summary>
    private float flyVariable = 0f;

    /// <summary>
    /// Set by StartDeathAnimation and cleared only by Resuraction.
    /// </summary>
    private bool isDeath = false;

    [SerializeField]
    private float airTime = 0.8f;

    [SerializeField]
    private float jumpDeley = 0.8f;

    public void Resuraction()
    {
        isDeath = false;
    }

    public float GetJumpDeley()
    {
        return jumpDeley;
    }

    public void Init()
    {
        // Makes Init run its lookups once: after the first call currentUIPlaceholder is no longer
        // null.
        if (currentUIPlaceholder != null)
        {
            return;
        }

        middlePlaceholder = GameObject.Find("PlaceholerMenu").GetComponent<UIPlaceholder>();
        deathPlaceholder = GameObject.Find("PlaceholerDeath").GetComponent<UIPlaceholder>();
        placeholerTopGame = GameObject.Find("PlaceholerTopGame").GetComponent<UIPlaceholder>();
        placeholerMiddleGame = GameObject.Find("PlaceholerMiddleGame").GetComponent<UIPlaceholder>();
        placeholerBottomGame = GameObject.Find("PlaceholerBottomGame").GetComponent<UIPlaceholder>();

        currentUIPlaceholder = placeholerMiddleGame;
    }

    public void SetTransparency(float alpha)
    {
        body.color = new Color(body.color.r, body.color.g, body.color.b, alpha);
    }

    public void SetSkin(Skin newSkin, bool startAnimations = true)
    {
        // Both branches below replace the whole colour, so alpha is saved and restored; a hidden
        // character (alpha 0) stays hidden after a skin change.
        float alpha = body.color.a;

        // Unlocked skins keep their own colours under a white tint; locked skins draw as a black
        // silhouette.
        if (newSkin.IsUnlock()){
            body.color = Color.white;
        }
        else
        {
            body.color = Color.black;
        }

        SetTransparency(alpha);

        currentSkin = newSkin;

        brokenBike.sprite = currentSkin.brokenBike;

        if (startAnimations)
            StartIdelAnimation();
    }

    private void SetIdelParametors()
    {
        brokenBike.gameObject.SetActive(false); 
    }

    public void StartIdelAnimation()
    {
        SetIdelParametors();
        if (currentAnimation != null) {
            StopCoroutine(currentAnimation);
        }
        currentAnimation = StartCoroutine(Idel());
    }

    public void StartJumpAnimation(Action endAction)
    {
        if (currentAnimation != null) {
            StopCoroutine(currentAnimation);
        }
        // Body frames and jump height run as separate coroutines, and endAction is fired by
        // JumpAnimation when the arc ends, not by Jump.
        currentAnimation = StartCoroutine(Jump());

        if (flyingAnimation != null)
        {
            StopCoroutine(flyingAnimation);
        }
        flyingAnimation = StartCoroutine(JumpAnimation(endAction));
    }

    public void StartDeathAnimation(bool inAir=false)
    {
        if (currentAnimation != null)
        {
            StopCoroutine(currentAnimation);
            currentAnimation = null;
        }
        isDeath = true;
        currentAnimation = StartCoroutine(Death(inAir));
    }

    /// <summary>
    /// Shows bodyDeath, waits five 0.12 s steps (count 0 to 4, about 0.6 s), then switches to
    /// bodyDeath2 and ends.
    /// </summary>
    private IEnumerator Death(bool inAir)
    {

        body.sprite = currentSkin.bodyDeath;
        brokenBike.gameObject.SetActive(true);

        int count = 0;
        while (true) {
            if (count == 5)
            {

                body.sprite = currentSkin.bodyDeath2;
                yield break;
            }
            count++;

            yield return new WaitForSeconds(0.12f);
        }

    }

    /// <summary>
    /// Shows bodyFlyUp, switches to bodyFlyDown after four 0.12 s waits (about 0.48 s), and keeps
    /// looping until another animation replaces it in currentAnimation.
    /// </summary>
    private IEnumerator Jump()
    {
        body.sprite = currentSkin.bodyFlyUp;
        int counter = 0;
        while (true)
        {

            if (counter == 4)
            {
                body.sprite = currentSkin.bodyFlyDown;
            }
            counter++;

            yield return new WaitForSeconds(0.12f);
        }
    }

    /// <summary>
    /// Cycles idle1, idle2, idle3 with 0.12 s per frame until replaced.
    /// </summary>
    private IEnumerator Idel()
    {
        body.sprite = currentSkin.idle1;
        int counter = 0;
        while (true)
        {
            switch (counter) {
		        case (0):
		        body.sprite = currentSkin.idle1;
		        counter = 1;
		        break;
		        case (1):
		        body.sprite = currentSkin.idle2;
		        counter = 2;
		        break;
		        case (2):
		        body.sprite = currentSkin.idle3;
		        counter = 0;
		        break;
            }

            yield return new WaitForSeconds(0.12f);
        }

    }

    public void SetMenuPosition()
    {
        GoToPosition(middlePlaceholder);
    }

    public void SetTopGamePosition(Action endAction)
    {
        GoToPosition(placeholerTopGame, endAction, 0.15f);
    }

    public void SetMiddleGamePosition(Action endAction)
    {
        GoToPosition(placeholerMiddleGame, endAction, 0.15f);
    }

    public void SetBottomGamePosition(Action endAction)
    {
        GoToPosition(placeholerBottomGame, endAction, 0.15f);
    }
    public void SetDeathPosition()
    {
        GoToPosition(deathPlaceholder, ()=> {transform.position = currentUIPlaceholder.GetPosition();});
    }

    private void GoToPosition(UIPlaceholder placeholder, Action endAction = null, float time = 0.5f)
    {
        // A move to the placeholder already current does nothing, and its endAction is not called.
        if (currentUIPlaceholder == placeholder) { return; }
	    
        // This dereferences currentUIPlaceholder, so Init must already have run.
        Debug.Log(currentUIPlaceholder.name);
        if (movingAnimation != null)
        {
            StopCoroutine(movingAnimation);
        }
        movingAnimation = StartCoroutine(StartMoving(placeholder, endAction, time));
    }

    private IEnumerator StartMoving(UIPlaceholder placeholder, Action endAction,float time)
    {
        // Subtracting flyVariable gives the grounded position, so a move started mid-jump is
        // measured from the ground line.
        Vector3 startPosition = transform.position - new Vector3(0, flyVariable, 0);
        float factor = 1f;

        //fix for flying during grounding
        if (!Mathf.Approximately(placeholder.GetPosition().y, currentUIPlaceholder.GetPosition().y) && !isDeath)
        {
            // The duration is scaled by the share of vertical distance still left, so a move that
            // replaces an interrupted one is not slower. Example: lanes at y=0 and y=3 with time
            // 0.15; if the character already stands at y=1, factor = 2/3 and the move takes 0.1 s.
            float remainingLength = Mathf.Abs(placeholder.GetPosition().y - startPosition.y);
            float fullLength = Mathf.Abs(placeholder.GetPosition().y - currentUIPlaceholder.GetPosition().y);
            factor = remainingLength / fullLength;
        }
        float calculatedTime = time * factor;

        var currentTime = 0f;
        // A zero duration (factor 0 when already at the target height) skips the loop and snaps
        // straight to the target.
        if (calculatedTime > 0)
        {
            while (currentTime < calculatedTime)
            {
                // While dead only x changes, because y stays at startPosition.y.
                currentPosition = Vector3.Lerp(startPosition, new Vector3(placeholder.GetPosition().x, isDeath ? startPosition.y : placeholder.GetPosition().y, transform.position.z), currentTime / calculatedTime);
                currentTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }

        // The lerp never reaches t = 1, so the exact target is set here; z now comes from the
        // placeholder rather than from transform.position.
        currentPosition = new Vector3(placeholder.GetPosition().x, isDeath ? startPosition.y : placeholder.GetPosition().y, placeholder.GetPosition().z);
        if (endAction != null) {
            endAction();
        }
        // Updated only on completion: an interrupted move leaves the old placeholder as the
        // reference for the next factor calculation.
        currentUIPlaceholder = placeholder;

        movingAnimation = null;
    }

    /// <summary>
    /// flyVariable follows jampCurve, sampled at currentTime/airTime and scaled to 3 units, for
    /// airTime seconds, then drops back to 0.
    /// </summary>
    private IEnumerator JumpAnimation(Action endAction)
    {
        var currentTime = 0f;
        float hight = 3f;
        while (currentTime < airTime)
        {

            currentTime += Time.deltaTime;
            flyVariable = jampCurve.Evaluate(currentTime / airTime) * hight;
            yield return new WaitForEndOfFrame();
        }
        // Cleared before endAction runs, so a new jump started from endAction keeps its own
        // coroutine reference.
        flyingAnimation = null;
        flyVariable = 0f;
        if (endAction != null && !isDeath)
        {

            endAction();
        }
 
    }


    private void LateUpdate()
    {
        // Nothing is positioned until Init has set a placeholder.
        if (currentUIPlaceholder == null)
        {
            return;
        }
        transform.position = new Vector3(currentPosition.x, currentPosition.y + flyVariable, currentPosition.z);
        // The shadow sits 1.35 units below; subtracting flyVariable offsets the rise added above,
        // keeping it at ground level when it is a child of this object.
        shadow.localPosition = new Vector3(shadow.localPosition.x, -1.35f - flyVariable, shadow.localPosition.z);
    }


    void Start()
    {
        Init();
        // Overrides the middle-game placeholder chosen by Init, so the character starts at the
        // menu spot.
        currentUIPlaceholder = middlePlaceholder;

        currentPosition = currentUIPlaceholder.GetPosition();
        transform.position = new Vector3(currentPosition.x, currentPosition.y + flyVariable, currentPosition.z);
        shadow.localPosition = new Vector3(shadow.localPosition.x, -1.35f - flyVariable, shadow.localPosition.z);
    }
}
