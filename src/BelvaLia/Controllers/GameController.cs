using DG.Tweening;
using BelvaLia.InputModel;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BelvaLia.PhysicsModel;
using BelvaLia.Controllers;

namespace BelvaLia.Controllers
{
    /// <summary>
    /// Scene-wide spawner that hands each new player to input, HUD and camera. runtime holds the
    /// instance whose Awake ran last.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        public static GameController runtime;
        public Transform PlayerPrefab;                      
        private PlayerController playerController;
        private GSF_GameController GSF;

        public Action<PlayerController> OnAddPlayer;         
        public Action<PlayerController> OnDestroyPlayer;     
        [Header("Controllers")]
        public UIGameController UiGameController;             
        public InputController InputController;             
        public RCC_Camera cam;                               
        private void Awake()                                  
        {                                                    
            Initialize();                                    
        }                                                     
        /// <summary>
        /// Fields set in the Inspector are kept. A scene lookup runs only for empty fields, and if
        /// nothing is found the field stays null, which SetPlayer then dereferences.
        /// </summary>
        private void Initialize()
        {
            runtime = this;
            if (!UiGameController) // if not set
            {
                UiGameController = FindObjectOfType<UIGameController>(); // find UIGame controller
            }

            if (!InputController) // if not set
            {
                InputController = FindObjectOfType<InputController>(); // find new input controller
            }

            if (!cam) // if not set
            {
                cam = FindObjectOfType<RCC_Camera>(); // find RCC Camera
            }
        }                                                     

        private void Start()                                  
        {                                                     
        }                                                     

        public void CreateNewPlayer(Transform PlayerInstancePosition)             
        {
            // The prefab must carry PlayerTrigger, or the next line throws before the player is
            // registered.
            Transform PlayerInstance = Instantiate(PlayerPrefab);
            PlayerInstance.GetComponent<PlayerTrigger>().SetPlayerEM(FindObjectOfType<PlayerExplosionManager>());// set explosion manager of the new player
            // The pose is copied after Instantiate, so the components' Awake has already run at
            // the prefab's own pose.
            PlayerInstance.position = PlayerInstancePosition.position;                  // set player position
            PlayerInstance.rotation = PlayerInstancePosition.rotation;                  // set player rotation
            SetPlayer(PlayerInstance.GetComponent<PlayerController>());                 // set new player

        }

        /// <summary>
        /// A null player, such as a prefab without PlayerController, is ignored, and the previous
        /// player stays registered.
        /// </summary>
        private void SetPlayer(PlayerController player)
        {
            if (player == null) // if the player is null
            {                                               
                return;                                     
            }                                               

            playerController = player;                      // set player
            // DestroyPlayer removes this handler again, so each player's destroy event reaches it
            // only once.
            playerController.OnDestroyAction += DestroyPlayer;
            playerController.InputController = InputController; // set new input controller

            UiGameController.SetPlayer(playerController);               // Set player to UIGameController

            cam.SetPlayerCar(playerController.gameObject);  // Set RCC player camera controller to new player
            OnAddPlayer?.Invoke(playerController);          // call actiion (subscribed by other)
        }                                                  

        /// <summary>
        /// The HUD removal and OnDestroyPlayer both get the destroyed player, the argument.
        /// </summary>
        private void DestroyPlayer(AdventureBehaviour player)             
        {
            player.OnDestroyAction -= DestroyPlayer;                      // unsubscribe delegate from player

            UiGameController.DeletePlayer((PlayerController)player);      // delete player from UIGameController
            OnDestroyPlayer?.Invoke((PlayerController)player);     
        }                                                   
    }
}
