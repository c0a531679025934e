/*
 * Drives the main menu: background audio starts right away, and the Play and Quit buttons each
 * play a clip and then act one second later. The button swaps between a default and a hover sprite
 * as the mouse moves over it and leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Menu : MonoBehaviour
{
    [SerializeField] private Button btn;
    [SerializeField] private Sprite defaultSprite; 
    [SerializeField] private Sprite hoverSprite;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip playAudioClip;
    [SerializeField] private AudioClip quitAudioClip;
    [SerializeField] private AudioClip menuMusic;
    private void Start()
    {
        audioSource.Play();
    }
    /// <summary>
    /// The one-second wait gives the play clip time to sound before scene index 1 replaces this
    /// scene.
    /// </summary>
    IEnumerator DelayPlay()
    {
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(1);  
    }

    /// <summary>
    /// Waits one second so the quit clip can play before Application.Quit runs.
    /// </summary>
    IEnumerator DelayQuit(){
        yield return new WaitForSeconds(1f);
        Application.Quit();
    }

    public void Play()
    {
        audioSource.PlayOneShot(playAudioClip);
        StartCoroutine(DelayPlay());
    }


    public void Quit()
    {
        
        audioSource.PlayOneShot(quitAudioClip);
        StartCoroutine(DelayQuit());
    }

    /// <summary>
    /// Unity calls OnMouseOver only when this object has a collider, so the hover sprite depends on
    /// one being present.
    /// </summary>
    private void OnMouseOver()
    {
        btn.GetComponent<SpriteRenderer>().sprite = hoverSprite;
    }
    private void OnMouseExit()
    {
        btn.GetComponent<SpriteRenderer>().sprite = defaultSprite;
    }
}
