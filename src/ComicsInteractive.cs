/*
 * Steps through comic slides, each a child Animator, enabling one at a time while a separate
 * animator moves between them. Once a slide's clip has finished, LateUpdate waits
 * comicsTimeSlideNext seconds and then advances as a click would. OnClick either fast-forwards an
 * unfinished slide or enables the next one, and after the last slide it opens the map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComicsInteractive: MonoBehaviour
{
    public Animator _animatorMove;

    private List<Animator> _slides;
    private int _currSlide = 0;

    private float _timer = 0F;

    void Awake()
    {
        // Reassigning the current orientation fixes the screen to it while the comic runs;
        // OnDestroy restores auto-rotation.
        Screen.orientation = Screen.orientation;

        // get components        
        if( _animatorMove == null )
            _animatorMove = GetComponent<Animator>();

        _slides = new List<Animator>();

        GetComponentsInChildren<Animator>( false, _slides );

        // GetComponentsInChildren also returns this object's own Animator, so the mover is dropped
        // from the slide list.
        if( _animatorMove )                 
            _slides.Remove( _animatorMove );

        foreach( var animator in _slides )           
            animator.enabled = false;                            
        
        if( _slides.Count > 0 )
            _slides[ _currSlide ].enabled = true;            
    }

    void OnDestroy()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    void LateUpdate()
    {
        // The last slide never advances on its own, so leaving the comic takes a click.
        if( _currSlide >= 0 && _currSlide < _slides.Count - 1 )
        {
            var anim = _slides[ _currSlide ];

            if( anim.GetCurrentAnimatorStateInfo( 0 ).normalizedTime >= 1 )
            {
                _timer += Time.deltaTime;

                if( _timer >= Params.inst.comicsTimeSlideNext )
                {                    
                    OnClick();
                }
            }
        }
    }

    public void OnClick()
    {
        if( !gameObject.activeSelf || !_animatorMove || _currSlide < 0 || _currSlide >= _slides.Count )
            return;
        
        _timer = 0;

        var anim = _slides[ _currSlide ];

        var state = anim.GetCurrentAnimatorStateInfo( 0 );

        if( state.normalizedTime >= 1 )
        {
            if( ++_currSlide >= _slides.Count )
            {                
                GotoNextScene();
                return;
            }
            else _slides[ _currSlide ].enabled = true;
            
            if( _animatorMove )
            {                
                _animatorMove.SetTrigger( "next" );
                Sounds.inst.ComicsNext();
            }            
        }
        else 
        {
            // Ускоряем скольжение
            do
            {
                // Steps the animator by hand, one largest frame delta at a time, until the clip
                // reaches its end.
                anim.Update( Time.maximumDeltaTime );
                state = anim.GetCurrentAnimatorStateInfo( 0 );

            }while( state.normalizedTime < 1 );
            
            Sounds.inst.ComicsNext();

        }
    }

    void GotoNextScene()
    {                
        GameController.GotoMap();
    }
}
