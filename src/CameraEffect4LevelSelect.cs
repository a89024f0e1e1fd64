/*
 * Animates the main camera's move and zoom from the level select toward a chosen point, then hands
 * control to the level-select manager. StartEffect captures the target and per-second rates once,
 * and FixedUpdate applies them each physics tick until the zoom reaches its target. While the
 * effect runs, further StartEffect calls are ignored.
 */
using UnityEngine;

public class CameraEffect4LevelSelect : MonoBehaviour {

    private Camera mMain;
    private LevelSelectManager lsManager;
    private bool isEffecting;
    private Vector3 effectDestination;
    private float deltaPosX;
    private float deltaPosZ;
    private float deltaSize;

    void Awake() {
        mMain = Camera.main;
        lsManager = GameObject.Find("LevelSelectManager").GetComponent<LevelSelectManager>();
    }

    void FixedUpdate() {
        if (isEffecting) {
            // Height is pinned at 10, and only x and z advance by their rate scaled by the fixed
            // timestep.
            Vector3 nextPos     = new Vector3(transform.position.x + deltaPosX * Time.fixedDeltaTime, 10, transform.position.z + deltaPosZ * Time.fixedDeltaTime);
            float nextSize      = mMain.orthographicSize + deltaSize * Time.fixedDeltaTime;
            transform.position  = nextPos;
            mMain.orthographicSize = nextSize;
            // Completion is judged by the zoom alone, within 0.02. Position is then snapped onto
            // the destination so any leftover distance is dropped.
            if (Mathf.Abs(nextSize - MementoConstants.LEVEL_SELECT_EFFECT_ZOOM_SIZE) < 0.02f) {
                transform.position = new Vector3(effectDestination.x, 10, effectDestination.z);
                isEffecting        = false;
                lsManager.GotoStageSelect();
            }
        }
    }

    public void StartEffect(Vector3 destination) {
        if (isEffecting) {
            return;
        }
        effectDestination   = destination;
        isEffecting         = true;
        // Each difference is divided by the step constant and multiplied by fixedDeltaTime every
        // tick, so the constant acts as a duration in seconds. For example, from x=2 to x=6 with a
        // constant of 2 gives 2 units per second.
        deltaPosX           = (effectDestination.x - transform.position.x) / MementoConstants.LEVEL_SELECT_EFFECT_STEP;
        deltaPosZ           = (effectDestination.z - transform.position.z) / MementoConstants.LEVEL_SELECT_EFFECT_STEP;
        deltaSize           = (MementoConstants.LEVEL_SELECT_EFFECT_ZOOM_SIZE - mMain.orthographicSize) / MementoConstants.LEVEL_SELECT_EFFECT_STEP;
    }

}
