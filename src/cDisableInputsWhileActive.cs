using UnityEngine;

public class cDisableInputsWhileActive : MonoBehaviour
{
    [SerializeField]
    private cGameManager gameManager;

    private void Awake()
    {
        if (gameManager == null)
        {
            gameManager = FindObjectOfType<cGameManager>();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// While this object is active, the game manager ignores click input. Disabling the object
    /// turns input back on.
    /// </summary>
    protected virtual void OnEnable()
    {
        gameManager.DisableInput();
    }

    protected virtual void OnDisable()
    {
        gameManager.EnableInput();
    }
}
