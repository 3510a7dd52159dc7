/*
 * Slides a portal toward the player along world -z. On its first trigger contact with an object
 * tagged Player, an entrance starts the level controller's switch to asteroid mode, and an exit
 * starts the switch back to enemy mode with the bonus set by SetValue. Either way the portal then
 * destroys itself.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
    public PortalType TypeOfPortal;
    private LevelController _levelController;

    public float CurrentSpeed = 2f;
    private bool done;
    private int _bonus;

    void Start()
    {
        _levelController = Camera.main.GetComponent<LevelController>();
    }

    void Update()
    {
        transform.Translate(-Vector3.forward * GetSpeed(), Space.World);
    }

    public float GetSpeed()
    {
        // The portal's own speed and the global multiplier add together, both per second.
        return CurrentSpeed * Time.deltaTime + GameController.GetInstance().SpeedMultiplier * Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        // Destroy is delayed, so this flag stops another trigger contact from repeating the
        // transition.
        if (done) return;

        if (other.collider.tag == "Player")
        {
            if (TypeOfPortal == PortalType.Entrance)
            {
                _levelController.BeginTransitionToAsteroidMode();
                Destroy(gameObject, .01f);
                done = true;
            }
            else if (TypeOfPortal == PortalType.Exit)
            {
                _levelController.BeginTransitionToEnemyMode(_bonus);
                Destroy(gameObject, .01f);
                done = true;
            }
        }
    }

    public enum PortalType
    {
        Entrance,
        Exit
    }

    /// <summary>
    /// bonus is both shown as the bonus text and passed on when the exit portal is entered.
    /// </summary>
    public void SetValue(int bonus)
    {
        var label = transform.Find("Label");
        var uiLabel = label.GetComponent<UILabel>();
        uiLabel.text = "X" + bonus + " Bonus";
        _bonus = bonus;
    }
}
