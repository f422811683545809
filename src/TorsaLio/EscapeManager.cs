/*
 * Routes a back press (Escape, the keyboard dash key or the joypad dash button) to the most
 * recently pushed callback on a stack. When the stack is empty, it falls back to scene-specific
 * behaviour: a quit confirmation on the login scene and a pause popup in town. The singleton is
 * created lazily, and LateUpdate does nothing until StartManager has been called. Callers push a
 * callback when opening something dismissable and pop or clear it when it closes. Loading states
 * reported by Hub act as an implicit lock on all of this.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TorsaLio;

namespace TorsaLio
{
	public class EscapeManager : MonoBehaviour
	{
		const string kHierarchyPath = "EscapeManager";
		
		static EscapeManager _instance;
		static bool 	_is_instanced;
        Stack<Action> _stack = new Stack<Action>();

        public static EscapeManager instance {
			get {
				// Once the component has been created, the flag stops the getter from building
				// another object, even if _instance later compares equal to null.
				if( _instance == null && !_is_instanced )
				{
					var	go	=	GameObject.Find( kHierarchyPath );
					if( go == null ){
						go = new GameObject( kHierarchyPath );
					}
					_instance	=	go.AddComponent<EscapeManager>();
					_is_instanced = true;
				}

				return _instance;
			}
		}
		
		bool	_is_start	=	false;
		//=========================================================

		public bool	_is_escape_lock	{	get;	set;	}

		///=========================================================
		public bool	_is_escape_lock_backup	{	get;	set;	}

		///=========================================================
		bool	_is_skip_escape = false;

		///=========================================================
		public bool IsEscapeLock{
			// Reports locked while Hub shows scene loading, bundle loading or an active
			// network-loading object, whatever the stored flag says. The setter changes only the
			// stored flag, so setting false can still read back as true.
			get
			{
				if( Hub.instance	!=	null ){
					if( Hub.instance.IsSceneLoading() )
						return true;
					
					if( Hub.instance.IsBundleLoading() )
						return true;

					if( Hub.instance.GetNetLoading().activeSelf )
						return true;
				}

				return _is_escape_lock;
			}
			set{
				_is_escape_lock	= value;
			}
		}

		///=========================================================
		System.Action<bool> _virtual_pad_event;

		///=========================================================
		public void StartManager()
		{
			_is_start	=	true;
		}
		
		public void UpdateSceneBackKey()
		{
            if (!IsEscapeLock)
            {
                // Because && binds tighter than ||, Escape counts in every scene, while the dash
                // key or joypad dash counts only outside IngameScene.
                if (Input.GetKeyDown(KeyCode.Escape)
                    || !(SceneManager.instance.current_scene is IngameScene)
                    && (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Dash))
                    || GameOptionManager.instance.GetJoypadDown(GameOptionManager.JoypadSkill.Dash)))
                {
                    // This goes back a scene only when no callback is pending, and it never pops
                    // the stack itself.
                    if (instance.Count() == 0)
                    {
                        Hub.scene_mgr.BackScene();
                    }
                }
            }
        }

        ///=========================================================
        private void LateUpdate()
		{
			if( _is_start )
			{
				// Returning here also skips the start-button check below, not just the back-key
				// handling.
				if(Hub.instance.GetNetLoading().activeSelf) {
					return;
				}

				if( (Input.GetKeyDown( KeyCode.Escape )
				    || Input.GetKeyDown( GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Dash) )
				    || GameOptionManager.instance.GetJoypadDown(GameOptionManager.JoypadSkill.Dash) ) )
				{	
					if( !IsEscapeLock ){
						// With a callback pending, a pending skip is consumed instead of running
						// it, and the callback stays on the stack for the next press.
						if( _stack.Count > 0 ){
							if( _is_skip_escape ){
								_is_skip_escape	=	false;
							}else{
								Run();
							}
						}
						else if( SceneManager.instance._last_scene	==	SceneIndex.KLogin )
							OpenQuitPopup();
						
						else if( SceneManager.instance._last_scene	==	SceneIndex.kTown )
						{
							if(SceneManager.instance.current_scene is TownScene)
							{
								_virtual_pad_event	=	(SceneManager.instance.current_scene as TownScene)._virtualPad.Phase;
							}
							else
							{
								_virtual_pad_event = null;
							}
							//@	タウンでEscapeキーを押した際、ポーズ画面を開く。
                            PauseConsolePopup.Open(_virtual_pad_event, null);
						}
					}
				}
				
				// The start button opens the same town pause popup, but only under the same
				// conditions as the empty-stack Escape case.
				if( SceneManager.instance._last_scene	==	SceneIndex.kTown		&&
					GameOptionManager.instance.GetJoypadDownStart()			&&
					!IsEscapeLock	&&
					_stack.Count == 0 )
				{
					//@スタートボタンの処理
					if(SceneManager.instance.current_scene is TownScene)
					{
						_virtual_pad_event = (SceneManager.instance.current_scene as TownScene)._virtualPad.Phase;
					}
					else
					{
						_virtual_pad_event = null;
					}

					PauseConsolePopup.Open(_virtual_pad_event, null);
				}
			}
		}
		
		///=========================================================
		void OpenQuitPopup()
		{
			// The town virtual pad's Phase callback is kept so the pad gets false while the quit
			// popup is up and true again on either answer. Outside TownScene, nothing is notified.
			if(SceneManager.instance.current_scene is TownScene)
			{
				_virtual_pad_event	=	(SceneManager.instance.current_scene as TownScene)._virtualPad.Phase;
			}
			else
			{
				_virtual_pad_event = null;
			}
			if(_virtual_pad_event != null)
			{
				_virtual_pad_event(false);
			}
			GeneralPopup.Open(
				Hub.GetLang(ExcelSheetData.GlobalText.kQuitMsg), 
				Hub.GetLang( ExcelSheetData.GlobalText.kYes),
				Hub.GetLang(ExcelSheetData.GlobalText.kNo), 
				QuitApplicaion, 
				QuitCancel,
				0f
				);
		}

		///=========================================================
		void QuitApplicaion()
		{
			if(_virtual_pad_event != null)
			{
				_virtual_pad_event(true);
			}
			Application.Quit();
		}

		///=========================================================
		void QuitCancel()
		{
			if(_virtual_pad_event != null)
			{
				_virtual_pad_event(true);
			}
		}

		///=========================================================
		public void Run(){
			// Stack.Pop throws InvalidOperationException on an empty stack, so Count must be
			// checked first, as LateUpdate does. A pushed null is popped and ignored.
			var action = _stack.Pop();
			if(action != null){
				action();
			}
		}

		///=========================================================
		public Action Pop(){
			// Null is returned both for an empty stack and for a pushed null, so a null result
			// does not mean the stack was empty.
			if( _stack.Count > 0 ){
                return _stack.Pop();
            }
            return null;
		}
		
		///=========================================================
		public void Push( Action action ){
			// A null entry still counts toward Count, so it blocks the scene fallbacks until it is
			// popped.
			_stack.Push( action );
		}

		///=========================================================
		public void Clear(){
			_stack.Clear();
		}

        ///=========================================================
        public int Count() {
            return _stack.Count;
        }

        ///=========================================================
        public void SkipEscape() {
            // The flag is cleared only by a back press while the stack is non-empty, so with an
            // empty stack it stays set until such a press.
            _is_skip_escape = true;
        }
	}

}
