using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Top down comboMeter management. Pops in when combos start and gets deleted some time after.
public class SceneComboMeter : MonoBehaviour
{
    /// <summary>
    /// Shows within this many seconds of the previous show reuse the existing meter instead of
    /// spawning a new one.
    /// </summary>
    private const float newMeterLimit = 1f;

    /// <summary>
    /// Most recently awoken meter; cleared in OnDestroy so show never touches a destroyed instance.
    /// </summary>
    private static SceneComboMeter LastInstance;

    private static float lastShowTime;

    private GameObject pipPrefab;

    // reference
    private Vector3 worldAnchorPosition;

    // pip array
    private DeactivateableObject[] meterPips;



    // conf
    Vector3 positionFixY = new Vector3(0f, 7f, 0f);

    public void Awake()
    {
        LastInstance = this;
    }

    /// <summary>
    /// Cancels the pending one second fade and replaces it with a 0.2 second one.
    /// </summary>
    public void fadeAwayQuick()
    {
        StopAllCoroutines();
        StartCoroutine(fadeAway(0.2f));
    }

    private IEnumerator fadeAway(float _fadeDuration)
    {
        yield return new WaitForSeconds(_fadeDuration);
        destroy();
    }

    private void clear()
    {
        // remove pips
        if (meterPips != null)
        {
            // Null checks allow for pips already destroyed elsewhere; the array is dropped
            // afterwards so a second clear does nothing.
            for (int i = meterPips.Length - 1; i > -1; i--)
            {
                if (meterPips[i] != null)
                {
                    GameObject.Destroy(meterPips[i].gameObject);
                }
            }

            meterPips = null;
        }
    }

    public void destroy()
    {
        StopAllCoroutines();
        // remove pips
        clear();

        // self destruct
        GameObject.Destroy(gameObject);
    }

    // Static references are kind of risky, just in case this gets destroyed
    public void OnDestroy()
    {
        if (LastInstance == this)
        {
            LastInstance = null;
        }
    }

    public void setPrefabs(GameObject _pipPrefab)
    {
        pipPrefab = _pipPrefab;
    }

    public void setAnchorPosition(Vector3 _position)
    {
        // The Y lift is applied here once, so callers pass the raw world position.
        worldAnchorPosition = _position + positionFixY;
        transform.position = _position + positionFixY;
    }

    // world position
    public static void show(GameObject _pipPrefab, Vector3 _position, int _current, int _max)
    {
        if (LastInstance != null)
        {
            // A reused meter keeps its old anchor and rebuilds its pips there, ignoring the new
            // position.
            if(Time.time - lastShowTime < newMeterLimit)
            {
                // Stops the running fade so the rebuilt meter gets a full second before it
                // disappears.
                LastInstance.StopAllCoroutines();
                LastInstance.setPrefabs(_pipPrefab);
                LastInstance.clear();
                LastInstance.show(_current, _max);
                return;
            }
        }

        // is new
        GameObject go = new GameObject("ComboMeter");
        SceneComboMeter instance = go.AddComponent<SceneComboMeter>();
        instance.setAnchorPosition(_position); // applies one position fix, do not fix twice please !
        instance.setPrefabs(_pipPrefab);
        instance.show(_current, _max);
    }

    /// <summary>
    /// Builds _max pips, the first _current lit and the rest dimmed, then fades out after one
    /// second. With _max of zero no pips are made.
    /// </summary>
    private void show(int _current, int _max)
    {
        lastShowTime = Time.time;

        // generate pips
        meterPips = new DeactivateableObject[_max];

        for(int i = _max - 1; i > -1; i--)
        {
            // pips have to move to the left
            DeactivateableObject pipComponent = pipPrefab.GetComponent<DeactivateableObject>();

            // check state
            float width;
            bool isDeactivated = i >= _current;
            if(isDeactivated)
            {
                width = pipComponent.getWidthDeactivated();
            }
            else
            {
                width = pipComponent.getWidthActive();
            }

            // Pips step diagonally in world space, right and away from the camera.
            Vector3 direction = (Vector3.right - Vector3.forward);
            // Spacing adds up the widths of the pips before this one, the lit ones first, scaled by
            // 0.8 so pips overlap slightly. Width 1 puts pip 3 at anchor plus 2.4 along the diagonal.
            float offset = isDeactivated ? _current * pipComponent.getWidthActive() + (i - _current) * width : i * width;
            Vector3 position = worldAnchorPosition + (direction * offset * 0.8f);
            GameObject newPip = GameObject.Instantiate(pipPrefab, position, pipPrefab.transform.rotation) as GameObject;
            DeactivateableObject instance = newPip.GetComponent<DeactivateableObject>();

            // attach to scene
            instance.transform.parent = transform;

            // set state
            if (isDeactivated)
            {
                instance.deactivate();
            }
            else
            {
                instance.activate();
            }

            meterPips[i] = instance;
        }

        StartCoroutine(fadeAway(1f));
    }

    public void OnExitIngame()
    {
        destroy();
    }

    public void OnPrepareScene()
    {
        destroy();
    }
}
