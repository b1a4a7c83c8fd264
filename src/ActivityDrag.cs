using UnityEngine;

/// <summary>
/// A picture of the activity. The child drags it to the basket: a valid one stays there, a wrong
/// one goes back to its place. The pictures stop wiggling while one is dragged.
/// </summary>
public class ActivityDrag : MonoBehaviour
{
    public bool valid;
    public bool finish;

    Vector3 place;
    bool wiggling;

    void OnMouseDown()
    {
        if (finish)
            return;
        place = transform.position;
        // fromTime is -1 until the wiggle has begun, so a drag in the first seconds restarts nothing.
        wiggling = ActivityList.main.fromTime != -1;
        ActivityList.main.wiggle = false;
        ActivityList.main.fromTime = -1;
    }

    void OnMouseDrag()
    {
        if (finish)
            return;
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = place.z;
        transform.position = pos;
    }

    void OnMouseUp()
    {
        if (finish)
            return;
        Vector3 pos = transform.position;
        pos.z = ActivityList.main.basketText.transform.position.z;
        bool inBasket = ActivityList.main.basketText.GetComponent<BoxCollider2D>().bounds.Contains(pos);
        if (inBasket && valid)
        {
            finish = true;
            SoundController.main.activityCorrect.Play();
            if (ActivityList.main.list.TrueForAll(p => p.GetComponent<ActivityDrag>().finish || !p.GetComponent<ActivityDrag>().valid))
            {
                SoundController.main.RandomCompliment();
                if (!BackButton.backToRevision)
                    RabbitController.FinishStep(4);
            }
        }
        else
        {
            transform.position = place;
            if (inBasket)
                SoundController.main.activityIncorrect.Play();
        }

        if (wiggling)
        {
            ActivityList.main.wiggle = true;
            ActivityList.main.StartCoroutine("Wiggle");
        }
    }
}
