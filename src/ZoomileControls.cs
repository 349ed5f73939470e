/*
 * Drives one zombie that walks left carrying a card sprite chosen by its id, and dies after a
 * number of hits set by its type. setData sets the animation, card, speed and hit count, and
 * Update moves the zombie each frame unless it has lost or is paused. Destroy counts a hit and
 * either shows a new random card or plays the death animation, then hands the object back to
 * Controls after half a second. The slow-down and freeze effects are five-second coroutines
 * guarded by flags, so a repeat call while one is active does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZoomileControls : MonoBehaviour
{
    /// <summary>
    /// Local distance moved left on each frame, so the real speed follows the frame rate.
    /// </summary>
    float velocity;
    public RuntimeAnimatorController die;
    public GameObject Zoombile;
    public GameObject textMau;
    public GameObject panel;
    public int id;
    int type;
    public bool lose;
    bool isPause;
    int hitsLeft;
    bool is_speeds_delays;
    bool is_pause;
    /// <summary>
    /// Speed saved by _pause so it can be restored after the freeze.
    /// </summary>
    float velocity_temp;


    // Start is called before the first frame update
    void Start()
    {
        this.gameObject.GetComponent<AudioSource>().Stop();
    }

    public void setData(string _anima, int _type, int _id)
    {
        panel.SetActive(true);
        Zoombile.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("animation/" + _anima);
        type = _type;
        id = _id;
        // The id is padded to four digits to form the resource name, so id 7 loads "mau/mau_0007".
        panel.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("mau/mau_" + _id.ToString("0000"));
        // Any type other than 1 to 3 leaves hitsLeft and velocity at their earlier values.
        if (type == 1)
        {
            hitsLeft = 1;
            velocity = 0.008f;
        }
        if (type == 2)
        {
            hitsLeft = 2;
            velocity = 0.016f;
        }
        if (type == 3)
        {
            hitsLeft = 3;
            velocity = 0.008f;
        }
    }
    public void delay_speeds()
    {
        StartCoroutine(_delay_speeds());
    }
    /// <summary>
    /// Halves the speed for five seconds, then doubles it back, so 0.016 becomes 0.008 and then
    /// 0.016 again.
    /// </summary>
    public IEnumerator _delay_speeds()
    {
        if (is_speeds_delays) yield break;
        velocity = velocity / 2;
        is_speeds_delays = true;
        yield return new WaitForSeconds(5);
        velocity = velocity * 2;
        is_speeds_delays = false;
    }
    /// <summary>
    /// Freezes movement for five seconds by setting velocity to zero, then restores the saved value
    /// and also clears isPause.
    /// </summary>
    public IEnumerator _pause()
    {
        if (is_pause) yield break;
        velocity_temp = velocity;
        velocity = 0;
        is_pause = true;
        yield return new WaitForSeconds(5);
        isPause = false;
        velocity = velocity_temp;
        is_pause = false;
    }
    /// <summary>
    /// Stops movement in Update and freezes the animation. Animator speed goes back to 1 only in
    /// Destroy.
    /// </summary>
    public void pause()
    {
        isPause = true;
        Zoombile.GetComponent<Animator>().speed = 0;
    }
    public void unPause()
    {
        isPause = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (!lose && !isPause)
        {
            this.transform.localPosition = new Vector2(this.transform.localPosition.x - velocity, this.transform.localPosition.y);
        }
    }


    public void Destroy()
    {
        hitsLeft--;
        Debug.Log(hitsLeft);
        // A type 3 zombie starts with 3 hits, so the first two hits load new cards and the third
        // one kills it.
        if (hitsLeft <= 0)
        {
            Debug.Log(Cdata.instance.isSound);
            if (Cdata.instance.isSound)
            {
                this.gameObject.GetComponent<AudioSource>().Play();
            }
            // The animator may have been frozen by pause, so its speed is reset for the death
            // animation to play.
            if (isPause)
            {
                Zoombile.GetComponent<Animator>().speed = 1;
            }
            Zoombile.GetComponent<Animator>().runtimeAnimatorController = die;

            panel.gameObject.SetActive(false);
            // The card is gone, so no later answer hits the dying zombie again.
            id = 0;
            StartCoroutine(dellObject());
        }
        else
        {
            getQuestion();
        }
    }
    private void getQuestion()
    {
        // The upper bound of the integer Random.Range is excluded, so ids run from 1 to 10.
        id = Random.Range(1, 11);
        panel.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("mau/mau_" + id.ToString("0000"));
    }

    /// <summary>
    /// Gives the death animation half a second, then returns the object to Controls' queue instead
    /// of destroying it.
    /// </summary>
    IEnumerator dellObject()
    {
        yield return new WaitForSeconds(0.5f);
        Controls.instance.add_zoombie_que(gameObject);
        StopCoroutine(dellObject());
    }

    /// <summary>
    /// Setting lose stops the movement in Update, and the animation is frozen in place.
    /// </summary>
    public void youLose()
    {
        lose = true;
        Zoombile.GetComponent<Animator>().speed = 0;
    }
}
