/*
 * Rotates three world objects through three display slots as a menu carousel. Init records the
 * slots from the worlds' resting positions and builds the arc data. ShowNext or ShowPrev sets a
 * flag, and Update then advances the move one step per frame through ShowNextExec or ShowPrevExec.
 * The world at index curActive sits in slot 0 after each completed move, with the next two indices
 * in slots 1 and 2. When a move finishes, the worlds snap to their new slots, curActive shifts by
 * one, the back tweens are retargeted and a ShowWorld message is sent.
 */
using UnityEngine;

public class WorldChooser : MonoBehaviour {
        /// <summary>
        /// Number of frames one move takes; at 60 frames per second the default of 1200 lasts 20
        /// seconds.
        /// </summary>
        public int STEPS = 1200;
        public int curActive;
        public bool showNext;
        public bool showPrev;
        public int curStep;
        private bool inited;
        public GameObject playgame;
        public PositionTween [] goBackTweens;
        public MenuContent mc;
        
        /// <summary>
        /// Three worlds are expected; all the index arithmetic below wraps at 3.
        /// </summary>
        public GameObject [] worldArr = new GameObject[3];
        /// <summary>
        /// pivots[k] is the midpoint between world k and the world before it in the cycle, and
        /// radiusArr[k] is half their distance. Only index 0, the pair of slots 0 and 2, drives the
        /// arc in both directions.
        /// </summary>
        Vector3 [] pivots = new Vector3[3];
        Vector3 [] origPosArr = new Vector3[3];
        float [] radiusArr = new float[3];
        float [] degArr = new float[3];
        float [] randomArr = new float[3];
            
        void Start () {
                // goBackTweens[k] is matched to the PositionTween on playgame whose target is
                // world k; a world with no such tween leaves its entry null.
                goBackTweens = new PositionTween[3];
                Component [] tweens = playgame.GetComponents (typeof(PositionTween));
                PositionTween tween = null;
                for (int i = 0; i < tweens.Length; i++) {
                        tween = (PositionTween)tweens [i];
                        if (tween.target.gameObject == worldArr [0]) {
                                goBackTweens [0] = tween;
                        }
                        if (tween.target.gameObject == worldArr [1]) {
                                goBackTweens [1] = tween;
                        }
                        if (tween.target.gameObject == worldArr [2]) {
                                goBackTweens [2] = tween;
                        }
                }
        }
        
        public void Init () {
                // Positions are captured on the first call only, so the worlds must be in their
                // resting slots then. This must also run before any move, or the slot arrays stay
                // zero.
                if (inited) {
                        return;
                }
                inited = true;
                
                for (int i = 0; i < 3; i++) {
                            origPosArr[i] = worldArr[i].transform.localPosition;
                }
                
                
                pivots[0] = worldArr[0].transform.localPosition + 0.5f * (worldArr[2].transform.localPosition - worldArr[0].transform.localPosition);
                pivots[1] = worldArr[1].transform.localPosition + 0.5f * (worldArr[0].transform.localPosition - worldArr[1].transform.localPosition);
                 pivots[2] = worldArr[2].transform.localPosition + 0.5f * (worldArr[1].transform.localPosition - worldArr[2].transform.localPosition);
                radiusArr[0] = Vector3.Distance(worldArr[0].transform.localPosition, worldArr[2].transform.localPosition) * 0.5f;
                radiusArr[1] = Vector3.Distance(worldArr[1].transform.localPosition, worldArr[0].transform.localPosition) * 0.5f;
                radiusArr[2] = Vector3.Distance(worldArr[2].transform.localPosition, worldArr[1].transform.localPosition) * 0.5f;
                for (int i = 0; i < 3; i++) {
                
                        // The arc below halves the x radius, so the x offset is doubled here to
                        // give the starting angle on that flattened ellipse.
                        degArr[i] = Mathf.Atan2((origPosArr [i].x - pivots [i].x) * 2, origPosArr [i].z - pivots [i].z);
                        
                        // randomArr is filled here but never read.
                        randomArr[i] = Random.RandomRange(-0.5f, 0.5f);
                }
        }
        
        void Update () {
                // Each frame of a move hides the GUI again and advances one step.
                if (showNext) {
                        mc.TurnOffGUI();
                        ShowNextExec ();
                }
                if (showPrev) {
                        mc.TurnOffGUI ();
                        ShowPrevExec ();
                }
        }
        
       
        /// <summary>
        /// Only starts the move; the work happens over the next STEPS + 1 frames in Update, with
        /// the last frame snapping the worlds into place.
        /// </summary>
        public void ShowPrev () {
                mc.TurnOffGUI ();
                RemoveGlows ();
                showPrev = true;
        }
        
        
        public void ShowNext () {
                mc.TurnOffGUI ();
                RemoveGlows ();
                showNext = true;
        }
        
        public void ShowPrevExec () {
            
                int world;
                      if (curStep < STEPS) {
                        world = curActive;
                        for (int i = 0; i < 3; i++) {
                                // curActive + i is at most 4, so one subtraction of 3 wraps it:
                                // curActive 2 and i 1 give world 0.
                                world = curActive + i;
                                if (world > 2) {
                                        world -= 3;
                                }
                                int dir = 1;
                                        
                                // frac runs from 0 up to (STEPS − 1)/STEPS; the first frame has
                                // frac 0 and moves nothing.
                                float frac = (float)curStep / (float)STEPS;
                                if (frac <= 0) {
                                        continue;
                                }
                                Vector3 pos = new Vector3();
                                // The world in slot 2 swings along the arc around pivots[0],
                                // starting half a turn from degArr[0] on the far side from slot 0
                                // and ending on the slot 0 side. Its y moves linearly to the
                                // mirror of slot 2's y through the pivot, which is slot 0's y.
                                if (i == 2) {
                                        float deg = Mathf.PI + frac * Mathf.PI * dir + degArr[0];
                                    
                                        float ydist = 2 * (origPosArr[i].y - pivots[0].y);
                                        pos = new Vector3(pivots[0].x + 0.5f * radiusArr[0] * Mathf.Sin(deg), origPosArr[i].y - frac * ydist, pivots[0].z + radiusArr[0] * Mathf.Cos(deg));
                                    
                                        worldArr[world].transform.localPosition = pos;
                                
                                } else {
                                        // Worlds in slots 0 and 1 slide in a straight line to the
                                        // next slot up.
                                        Vector3 diff = origPosArr[i + 1] - origPosArr[i];
                                        pos = origPosArr[i] + (diff) * frac;
                                        worldArr[world].transform.localPosition = pos;
                                }
                      
                                                
                                
                                // Brightness follows the slot: the front world dims from 1 to 0.6,
                                // the middle one from 0.6 to 0.2, and the back one brightens from
                                // 0.2 to 1 as it comes to the front.
                                if (i == 0) {
                                        worldArr[world].renderer.material.color = new Color(1 - frac * 0.4f, 1 - frac * 0.4f, 1 - frac * 0.4f);
                                }
                                if (i == 1) {
                                        worldArr[world].renderer.material.color = new Color(0.6f - frac * 0.4f, 0.6f - frac * 0.4f, 0.6f - frac * 0.4f);
                                }
                                if (i == 2) {
                                        worldArr[world].renderer.material.color = new Color(0.2f + frac * 0.8f, 0.2f + frac * 0.8f, 0.2f + frac * 0.8f);
                                }
                                
                                
                                        
                        }
                   
                                
                                                
                        curStep++;
                } else {
                
                   
                    
                   
                        // After the last step each world is snapped exactly onto its new slot,
                        // closing any gap the arc left: curActive goes to slot 1, the next to slot
                        // 2 and the one after to slot 0.
                        worldArr[curActive].transform.localPosition = origPosArr[1];
                        world = curActive + 1;
                        if (world > 2) {
                                world -= 3;
                        }
                        worldArr[world].transform.localPosition = origPosArr[2];
                        world = curActive + 2;
                        if (world > 2) {
                                world -= 3;
                        }
                        worldArr[world].transform.localPosition = origPosArr[0];
                 
                        showPrev = false;
                        curStep = 0;
                        // Going back makes the world that was in slot 2 the new curActive,
                        // wrapping 0 to 2.
                        curActive--;
                        if (curActive < 0) {
                                curActive = 2;
                        }
                        UpdateBackTweens ();
                        RemoveGlows ();
                        // With curActive 2 this sends ShowWorld3 to the components on this object;
                        // no receiver is required.
                        SendMessage ("ShowWorld" + (curActive + 1), SendMessageOptions.DontRequireReceiver);
                }
        }
        
        
        /// <summary>
        /// Hides the first child of every world, so each world needs at least one child.
        /// </summary>
        public void RemoveGlows () {
                for (int i = 0; i < worldArr.Length; i++) {
                        worldArr[i].transform.GetChild(0).gameObject.active = false;
                }
        }
        
        public void ShowNextExec () {
                int world;
                if (curStep < STEPS) {
                        world = curActive;
                        for (int i = 0; i < 3; i++) {
                        
                                world = curActive + i;
                                if (world > 2) {
                                        world -= 3;
                                }
                                int dir = -1;
                                float frac = (float)curStep / (float)STEPS;
                                if (frac <= 0) {
                                        continue;
                                }
                                Vector3 pos = new Vector3();
                                // Going forward, the front world arcs around pivots[0] from its
                                // slot to slot 2, with dir −1 turning the angle the other way,
                                // while the other two slide straight down one slot.
                                if (i == 0) {
                                        float deg = frac * Mathf.PI * dir + degArr[i];
                                        float ydist = 2 * (origPosArr[i].y - pivots[i].y);
                                        pos = new Vector3(pivots[i].x + 0.5f * radiusArr[i] * Mathf.Sin(deg), origPosArr[i].y - frac * ydist, pivots[i].z + radiusArr[i] * Mathf.Cos(deg));
                                        worldArr[world].transform.localPosition = pos;
                                } else {
                                        Vector3 diff = origPosArr[i - 1] - origPosArr[i];
                                        pos = origPosArr[i] + (diff) * frac;
                                        worldArr[world].transform.localPosition = pos;
                                }
                                
                                // Here the front world dims from 1 to 0.2, the middle one
                                // brightens from 0.6 to 1 and the back one from 0.2 to 0.6.
                                if (i == 0) {
                                        worldArr[world].renderer.material.color = new Color(1 - frac * 0.8f, 1 - frac * 0.8f, 1 - frac * 0.8f);
                                }
                                if (i == 1) {
                                        worldArr[world].renderer.material.color = new Color(0.6f + frac * 0.4f, 0.6f + frac * 0.4f, 0.6f + frac * 0.4f);
                                }
                                if (i == 2) {
                                        worldArr[world].renderer.material.color = new Color(0.2f + frac * 0.4f, 0.2f + frac * 0.4f, 0.2f + frac * 0.4f);
                                }
                                
                                
                                        
                        }
                   
                                
                                                
                        curStep++;
                } else {
                
                        // The old front world lands in slot 2 and the other two move down one
                        // slot, so after curActive increases it again names the world in slot 0.
                        worldArr[curActive].transform.localPosition = origPosArr[2];
                        world = curActive + 1;
                        if (world > 2) {
                                world -= 3;
                        }
                        worldArr[world].transform.localPosition = origPosArr[0];
                        world = curActive + 2;
                        if (world > 2) {
                                world -= 3;
                        }
                        worldArr[world].transform.localPosition = origPosArr[1];
                        
                   
                
                 
                        showNext = false;
                        curStep = 0;
                        curActive++;
                        if (curActive > 2) {
                                curActive = 0;
                        }
                        UpdateBackTweens ();
                        RemoveGlows ();
                        SendMessage ("ShowWorld" + (curActive + 1), SendMessageOptions.DontRequireReceiver);
                }
        }
        
       
        
        /// <summary>
        /// Points tween k at the world now in slot k, which is world (curActive + k) mod 3; for
        /// example, curActive 1 gives worlds 1, 2 and 0.
        /// </summary>
        void UpdateBackTweens () {
            
                if (curActive == 0) {
                        goBackTweens [0].target = worldArr [0].transform;
                        goBackTweens [1].target = worldArr [1].transform;
                        goBackTweens [2].target = worldArr [2].transform;
                }
                        
                if (curActive == 1) {
                        goBackTweens [0].target = worldArr [1].transform;
                        goBackTweens [1].target = worldArr [2].transform;
                        goBackTweens [2].target = worldArr [0].transform;
                }
                        
                if (curActive == 2) {
                        goBackTweens [0].target = worldArr [2].transform;
                        goBackTweens [1].target = worldArr [0].transform;
                        goBackTweens [2].target = worldArr [1].transform;
                }
        }
        
}
