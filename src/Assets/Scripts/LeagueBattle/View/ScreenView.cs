/*
 * Plays open and close animations on a screen overlay and records the last one in state. Calling
 * Open before any Close only hides the object, because state is still Default. Close does nothing
 * when the screen is already closed. Otherwise each call activates the object before playing its
 * clip.
 */
using UnityEngine;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;

namespace Assets.Scripts.LeagueBattle.View
{
    public class ScreenView : BaseComponet
    {
        private enum State
        {
            Default, Open, Close,
        }

        private Animator ani;
        private State state;

        public void Start()
        {
            ani = GetComponent<Animator>();
            state = State.Default;
        }

        public void Open()
        {
            if (state == State.Default)
            {
                this.gameObject.SetActive(false);
                return;
            }
            this.gameObject.SetActive(true);
            state = State.Open;
            ani.Play("AnimaScreenOpen");
        }
        public void Close()
        {
            if (state == State.Close)
            {
                return;
            }
            this.gameObject.SetActive(true);
            state = State.Close;
            ani.Play("AnimaScreenClose");

        }
    }


}
