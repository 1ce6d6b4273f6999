/*
 * Makes an object usable while the player, on layer 8, is inside its 2D trigger. Entering
 * registers the object with the Launcher and shows an optional prompt canvas, and leaving undoes
 * both. Intereact does nothing unless readyToInteract is set. Otherwise it runs every ticked
 * behaviour on the same call: storing the item ID in the InventoryManager and destroying the
 * object after its pickup sound, switching lights through LightPowerer, or starting a
 * DialogueTeller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InteractableObject : MonoBehaviour
{
    private GameStatus status;
    private BoxCollider2D ObtainBox;
    private InventoryManager invMan;
    private AudioSource aS;
    private Animation anim;
    private Launcher player;

    [SerializeField] bool hasUI = true;
    [SerializeField] Canvas InteractUI;

    [Space]
    [SerializeField] bool obtainableItem;
    [SerializeField] SpriteRenderer itemSprite;
    [SerializeField] int itemID;

    [Space]
    [SerializeField] bool lightSwitch;

    [Space]
    [SerializeField] bool dialogueTeller;

    bool readyToInteract = false;

    void Start()
    {
        status = FindObjectOfType<GameStatus>();
        ObtainBox = GetComponent<BoxCollider2D>();
        invMan = FindObjectOfType<InventoryManager>();
        aS = GetComponent<AudioSource>();
        anim = GetComponent<Animation>();
        player = FindObjectOfType<Launcher>();

        if (hasUI)
            InteractUI.enabled = false;
        readyToInteract = false;
    }

    //Turn on ReadyToInteract (By Player enter)
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only colliders on layer 8 count; objects on every other layer are ignored.
        if (collision.gameObject.layer == 8)
        {
            if (dialogueTeller)
            {
                // A dialogue object becomes usable only if its dialogue has not been triggered and
                // the tutorial is complete; otherwise entering changes nothing.
                if (!GetComponent<DialogueTeller>().triggered && status.GetTutorialCompleted())
                {
                    readyToInteract = true;
                    player.AddInteractableItem(this);
                    if (hasUI)
                        InteractUI.enabled = true;
                }
            }
            else
            {
                readyToInteract = true;
                player.AddInteractableItem(this);
                if (hasUI)
                    InteractUI.enabled = true;
            }
        }  
    }

    //Turn off readyToInteract (By Player exit)
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 8)
        {
            RemoveInteractibility();
        }
    }

    public void RemoveInteractibility()
    {
        if (hasUI)
            InteractUI.enabled = false;
        readyToInteract = false;
        player.RemoveInteractableItem(this);
    }

    public void Intereact()
    {
        if (readyToInteract)
        {
            if (obtainableItem)
                StartCoroutine(Obtain());
            if (lightSwitch)
                GetComponent<LightPowerer>().TurnOnLights(true);
            if (dialogueTeller)
            {
                GetComponent<DialogueTeller>().StartInteraction();
                // Dropping interactibility right after starting the dialogue stops a second press
                // from restarting it until the player leaves and re-enters.
                RemoveInteractibility();
            }
        }
    }

    IEnumerator Obtain()
    {
        player.RemoveInteractableItem(this);
        //Obtain the item
        invMan.AddItem(itemID);
        
        //Hide the text bubble
        if (hasUI)
            InteractUI.enabled = false;

        //Set readyToInteract back to false
        readyToInteract = false;


        Debug.Log(gameObject + " obtained");
        aS.Play();
        anim.Play();
        // Waits for the whole clip before destroying the object so the sound and animation can
        // finish; by then readyToInteract is already false, so presses in the meantime do nothing.
        yield return new WaitForSeconds(aS.clip.length);
        Destroy(gameObject);
    }
}
