/*
 * Central input and match state. Each frame, while input is enabled, held mouse buttons are turned
 * into raycasts from the camera. The hits are published as events that the player and guard
 * controllers subscribe to, and the move and selection cursors are placed there. It ends the match
 * by freezing time and showing the win panel once the score reaches its target, or the lose panel
 * when the player is dead. Other scripts pause input through EnableInput and DisableInput and add
 * points through AddScore.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// Concrete subclass so the generic UnityEvent can be declared as a serializable field.
/// </summary>
[System.Serializable]
public class Vec3Event : UnityEvent<Vector3>
{

}

[System.Serializable]
public class GOEvent : UnityEvent<GameObject>
{

}


public class cGameManager : MonoBehaviour
{
    [SerializeField]
    cPlayerCtrl player;
    [SerializeField]
    Camera cam;
    [SerializeField]
    GameObject moveCursor;
    [SerializeField]
    GameObject selectCursor;
    [HideInInspector]
    public GOEvent onSelectionInput = new GOEvent();
    [HideInInspector]
    public Vec3Event onNavigationInput = new Vec3Event();
    [HideInInspector]
    public Vec3Event onMoveSelectedInput = new Vec3Event();

    [SerializeField]
    LayerMask selectionLayer = 0;
    [SerializeField]
    LayerMask navigationLayer = 0;
    [SerializeField]
    string selectionInput = "Fire1";
    [SerializeField]
    string navigationInput = "Fire2";
    /// <summary>
    /// Cleared by panels and tutorial screens to stop click handling. The win and lose checks below
    /// still run.
    /// </summary>
    bool inputEnable = true;
    [Header("")]
    public float guardRing1 = 2f;
    public float guardRing2 = 4f;
    public float guardRing3 = 6f;

    [Header("Score")]
    [SerializeField]
    int targetScore =1;
    int currentScore = 0;
    [SerializeField]
    GameObject winPanel;
    [SerializeField]
    GameObject losePanel;


    RaycastHit hit;
    Ray ray;


    private void Awake()
    {
        if (cam == null)
        {
            cam = Camera.main;
        }

        if (player == null)
        {
            player = FindObjectOfType<cPlayerCtrl>();
        }
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (inputEnable)
        {
            if (Input.GetButton(selectionInput))
            {
                // Both raycasts run on the same press, so one selection click can select an object
                // on the selection layer and also send selected guards to the ground hit.
                // GetButton is true on every frame the button is held.
                if (RayCastCam2Mouse(out hit, selectionLayer))
                {
                    onSelectionInput?.Invoke(hit.transform.gameObject);
                    ToggleSelectCursur(true, hit.transform.gameObject);
                }
                if (RayCastCam2Mouse(out hit, navigationLayer))
                {
                    onMoveSelectedInput?.Invoke(hit.point);
                }
            }

            if (Input.GetButton(navigationInput))
            {
                if (RayCastCam2Mouse(out hit, navigationLayer))
                {
                    onNavigationInput?.Invoke(hit.point);
                    ToggleMoveCursur(true, hit.point);
                }

            }

        }
        
        // Checked every frame even while input is disabled, so reaching the target pauses the game
        // at once.
        if(currentScore>= targetScore)
        {
            Time.timeScale = 0f;
            winPanel.SetActive(true);
        }

        if (!player.IsAlive)
        {
            Time.timeScale = 0f;
            losePanel.SetActive(true);
        }
    }

    /// <summary>
    /// Casts from the camera through the mouse position up to 1000 units and ignores trigger
    /// colliders.
    /// </summary>
    bool RayCastCam2Mouse(out RaycastHit _hit, LayerMask mask)
    {
        ray = cam.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out _hit, 1000f, mask, QueryTriggerInteraction.Ignore))
        {
            return true;
        }
        return false;
    }


    public void ToggleMoveCursur(bool active, Vector3 pos )
    {
        if (moveCursor == null)
        {
            return ;
        }
        
        if (active)
        {
            moveCursor.SetActive(true);
            moveCursor.transform.position = pos;
        }
        else
        {
            moveCursor.SetActive(false);
        }
    }

    public void ToggleSelectCursur(bool active, GameObject obj)
    {
        if (selectCursor == null)
        {
            return;
        }

        if (active)
        {
            selectCursor.SetActive(true);
            // Placed at ground height y 0 under the object and parented to it so it follows.
            selectCursor.transform.position = new Vector3(obj.transform.position.x, 0f, obj.transform.position.z);
            selectCursor.transform.parent = obj.transform;
        }
        else
        {
            selectCursor.SetActive(false);
        }
    }

    public void AddScore()
    {
        currentScore++;
    }

    public void EnableInput()
    {
        inputEnable = true;
    }

    public void DisableInput()
    {
        inputEnable = false;
    }

}
