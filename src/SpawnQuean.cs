/*
 * Runs a boss entrance cutscene. When the Player enters this trigger, the boss for the selected
 * chapter is taken from bossList, placed at startPoint and walked toward transformComePoint, while
 * the main camera is swapped for an animated cutscene camera. When the player leaves the trigger
 * or the camera signals the end, the boss runs off toward world +z, at double speed once the
 * robot's fly event has fired. Camera events can also fire named triggers on the boss Animator.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpawnQuean : MonoBehaviour
{   

    [SerializeField]  private Transform parent;
    [SerializeField]  private List<GameObject> bossList;
    [SerializeField]  private bool isBoosPrefab;
    [SerializeField]  private float speed = 10f;
    [SerializeField]  private Transform startPoint;
    [SerializeField]  private Transform  transformComePoint;
    [SerializeField]  private CameraEventAnimation eventAnimation;
    [SerializeField]  private Animator cameraAnimator;
    [SerializeField]  private GameObject cameraMain;
    [SerializeField]  private GameObject cutSceneCamera;

    


    private Animator animator;
    private bool endAnimation = false;
    private GameObject queenPrefab; 
    
    private bool arrived = false;
    private bool fly = false;




	private void Start()
	{   
        eventAnimation.bossAnimation += TriggerBossAnimation;
        eventAnimation.onCutSceneEnd += EndAnimation;



         RobotEventAnimation robotAnimation = FindObjectOfType<RobotEventAnimation>();
		robotAnimation.onFlyStart += onFlyStart;
    }
    

	private void Update()
	{
		if(queenPrefab == null){
            return;
        }  

        if(endAnimation){
            animator.SetFloat("RUN",1);
            var delta = (startPoint.position - queenPrefab.transform.position);
            
            // Atan2(x, z) yields a yaw with 0 facing +z; a delta of (1, 0, 1) gives 45 degrees.
            var angle = Mathf.Atan2(delta.x,delta.z) * Mathf.Rad2Deg;

            // Lerping by Time.deltaTime eases the facing toward that yaw over several frames.
            queenPrefab.transform.eulerAngles = Vector3.Lerp(queenPrefab.transform.eulerAngles,new Vector3(0f,angle,0f),Time.deltaTime);
            queenPrefab.transform.position +=  Vector3.forward * (speed * (fly? 2: 1)) * Time.deltaTime;
        }else{
            // Within 0.2 units the boss counts as arrived and stops moving.
            if(Vector3.Distance(transformComePoint.position,queenPrefab.transform.position) <= 0.2f) {
                arrived = true;
                return;
            }
            else{

                // Scaling the direction by speed gives a velocity that is applied per second
                // below.
                var delta2 = (transformComePoint.position - queenPrefab.transform.position).normalized * speed;

                var angle = Mathf.Atan2(delta2.x,delta2.z) * Mathf.Rad2Deg;
                queenPrefab.transform.SetEulerY(angle);

                // The run animation stops at 0.7 units while movement continues until the 0.2
                // stop.
                if(Vector3.Distance(queenPrefab.transform.position,transformComePoint.position) <= 0.7){
                    animator.SetFloat("RUN",0);

                }
                queenPrefab.transform.position += delta2 * Time.deltaTime;
                
            }
        }
	}


	private void OnTriggerEnter(Collider other)
	{   
		if(other.tag != "Player") return;


        var chapter = DWChapters.selectedChapter.bossChapter;
        if (chapter == null ){
            return;
        }else{

            arrived = false;
            // chapter.bossId indexes bossList directly.
            queenPrefab = bossList[chapter.bossId];
        
            PlayerControl.instance.StartCutScene();
            
            animator = queenPrefab.GetComponent<Animator>();
            queenPrefab.SetActive(true);
            animator.SetFloat("RUN",1);
            queenPrefab.transform.position = startPoint.position;

            cameraMain.SetActive(false);
            cutSceneCamera.SetActive(true);
            cameraAnimator.SetTrigger("CUT_SCENE");
            // Clearing endAnimation makes Update walk the boss in rather than run it off.
            endAnimation = false;
        }
	}

	private void OnTriggerExit(Collider other)
	{   
		if(other.tag != "Player") return;
		endAnimation = true;
	}
	public void onFlyStart()
		{
			fly = true;
		}

	private void EndAnimation(){
        endAnimation = true;
    } 

    private void TriggerBossAnimation(string name){
        animator.SetTrigger(name);
    }
      


}
