using UnityEngine;

public class BreakControls : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any collider tagged "zoombie" that touches the barrier loses the game.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "zoombie")
        {
            Controls.instance.Lose();
        }
    }
}
