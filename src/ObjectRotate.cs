/*
 * Acts as a hazard: any Player entering its trigger loses its collider, plays death, drops its
 * animation events and its PlayerAnimation component. Game over is then queued and the spike sound
 * plays.
 */
using UnityEngine;

public class ObjectRotate : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        Player player = coll.gameObject.GetComponent<Player>();
        if (player)
        {

            player.GetComponent<Collider2D>().enabled = false;
            player.GetComponent<PlayerAnimation>().Death();
            player.GetComponent<PlayerAnimation>().RemoveEvent();
            Destroy(player.GetComponent<PlayerAnimation>());
            EventManager.Instance.QueueEvent(new GameOverEvent());
            SoundManager.PlaySFX("SpikeSound");
        }
    }
}
