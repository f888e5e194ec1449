using System;
using System.Collections;
using UnityEngine;

public class Pen : MonoBehaviour
{
    public int playerNum;
    public enum PenStates
    {
        Deleting,
        Inactive,
        Replenish,
        DeleteReplenish,
        Suck
    }
    
    public float width = 1.6f;
    public float minimumDrawDistance = 6f;
    public float inkReplenishAnimateTime = 1f;
    [HideInInspector]
    public PenStates state = PenStates.Inactive;
    public enum DrawStates
    {
        Idle,
        Drawing
    }
    public float zDepth;
    public float meshResolution = 0.1f;
    
    [HideInInspector]
    public bool hidePen;
    
    public Ink ink;
    public float inkUsed;
    public float inkCapacity;
    
    private float inkPercentage;
    
    public DrawingAttributes drawingAttributes;
    
    private CameraScroller camScroller;
    
    [HideInInspector]
    public Vector3 penPosition = Vector3.zero;
    private Vector3 penPositionLastFrame = Vector3.zero;
    private Vector3 lastPenPosition = Vector3.zero;
    
    private Vector3 cursorLastFrame = Vector3.zero;
    private Vector3 cursorPosition = Vector3.zero;
    private Vector3 lastSegment = Vector3.zero;
    
    [HideInInspector]
    public DrawStates drawState;
    private ArrayList workingMouseTrail = new ArrayList();
    public bool showMouseCursor;

    public GameObject drawingPrefab = null;
    private float inkAnimationCounter;
    private float inkLevel;
    private float amount;
    private float realtimeDeltaTime;
    private float lastTime;

    private bool drawButtonDown = Input.GetMouseButton(0);
    private bool deleteButtonDown = Input.GetMouseButton(1);
    private bool assistButtonDown = Input.GetButton("Push/Pull");
    
    private float distanceDrawn;
    public float DistanceDrawn
    {
        get
        {
            return distanceDrawn;
        }
    }
    
    public bool allwaysAssist;
    
    public AudioClip walkSound;

    /**
     * Pen attributes
     * */
    private float penZDistance;
    private bool mouseOnScreen;
    private Camera penCam;
    public Vector3 penPosOnPenCam;
    //Variables needed to do the distance ink * width stuff
    //To keep on track of the constant change of working gameobjects we 'save' them as variable
    private GameObject workingGo;
    private Drawing workingDrawing;
    private BoxCollider workingBoundingBox;
    private float workingInk;
    private LineRenderer lr;
    public bool hideFromStart;
    private LineRenderer lineRender;

    private RaycastHit obstacleHit;

    //Layer overrides
    private Vector3 lastForcePosition = Vector3.zero;
    private int drawingLayerId;
    //The layerId are slow to obtain, save it
    private int drawingCollidersLayerId;
    private int triggersLayerId;
    private LayerMask layerDrawingBoundingBoxes;
    private LayerMask layerDefault;
    private LayerMask layerDrawingColliders;
    private LayerMask layerObstacles;
    private LayerMask layerTriggers;
    private LayerMask layerPhysicsColliders;
    public float penMovement { get { return lastSegment.magnitude; } }
    private bool useBoxcolliders;
    private bool combineRumble;
    
    private float inkSinceLastCheckPoint;
    
    public GameObject lookPoint;
    public GameObject penEnd;
    public GameObject combineCircle;
    
    private GameObject markerGo;
    private LineRenderer markerLine;
    private RaycastHit overlapRaycastHit;
    
    /**
     * Default
     * */
    
    private Vector3 startDeletePos = Vector3.zero;
    private float startDeleteTime;
    private float deleteAllDuration = 2f;
    private int deleteTimesoutOfBoundsCount;
    private int deleteTimesoutOfBounds = 3;
    
    [HideInInspector]
    public Vector3 penDrawingPos = Vector3.zero;
    
    [HideInInspector]
    public Vector3 penToLevelPosition = Vector3.zero;

    // Use this for initialization
    public void Init()
    {
        penCam = GameHandler.instance.penCam;
        penCam.transform.parent = null;
        renderer.enabled = false;
        hidePen = true;
        
        state = PenStates.Inactive;
        Message.Instance.Listen("startFade", this);
        camScroller = GameHandler.instance.camScroller;
        lineRender = (LineRenderer)gameObject.AddComponent(typeof(LineRenderer));

        //Forces to use an Ink component
        if (ink == null)
        {
            ink = (Ink)GetComponentInChildren(typeof(Ink));
        }
        drawingLayerId = LayerMask.NameToLayer("Drawings");
        drawingCollidersLayerId = LayerMask.NameToLayer("DrawingColliders");
        triggersLayerId = LayerMask.NameToLayer("Triggers");
        layerDefault = LayerMask.NameToLayer("Default");

        // NameToLayer returns a layer index, so each mask is built by shifting 1 into that bit.
        layerDrawingBoundingBoxes = 1 << drawingLayerId;
        layerDrawingColliders = 1 << drawingCollidersLayerId;
        layerTriggers = 1 << triggersLayerId;
        // Obstacles are every layer except drawings, drawing colliders and triggers. Physics
        // colliders exclude only triggers and drawing colliders.
        layerObstacles = ~((1 << drawingLayerId) | (1 << drawingCollidersLayerId) | (1 << triggersLayerId));
        layerPhysicsColliders = ~((1 << triggersLayerId) | (1 << drawingCollidersLayerId));

        Screen.showCursor = showMouseCursor;

        lastTime = Time.realtimeSinceStartup;

        combineCircle =(GameObject)Instantiate(combineCircle, new Vector3(), Quaternion.AngleAxis(180, Vector3.up));

        combineCircle.transform.parent = penEnd.transform;
        combineCircle.transform.localPosition = Vector3.zero; 
        combineCircle.transform.localPosition += Vector3.forward * 5;
        combineCircle.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
        combineCircle.active = false;
    }
    
    public void CheckPointReached()
    {       
        inkSinceLastCheckPoint = 0;
    }

    /**
     * Game has begun
     * */
    private void HandleBeginGame()
    {        
        renderer.enabled = true;
        state = PenStates.Inactive;
        drawState = DrawStates.Idle;
        ink.ShowInk();
        hidePen = false;
    }
    
    /**
     * Game Resumed
     * */
    private void HandleResumeGame()
    {
        renderer.enabled = true;
        state = PenStates.Inactive;
        drawState = DrawStates.Idle;
        hidePen = false;
        ink.ShowInk();
    }
    
    /**
     * Game is back to menu
     * */
    private void HandleEndGame()
    {
        renderer.enabled = false;
        if(drawState == DrawStates.Drawing)
        {
            // A stroke that is still being drawn when the game ends has its ink refunded before
            // its object is destroyed; finished drawings stay as they are.
            ReplenishInk(workingInk, true);
            Destroy(workingGo);
        }
        drawState = DrawStates.Idle;
        hidePen = true;
        /**Very important to call ink handleendgame function**/
        ink.HideInk();
    }
    
    /**
     * removes all the ink from the pen
     * */
    public void RemoveAllInk()
    {
        inkUsed = inkCapacity;
        inkLevel = inkCapacity;
        state = PenStates.Inactive;
    }
    
    /**
     * Calculates the time that has passed since last time the Update() event was called.
     * */
    private void UpdateDeltaTime()
    {
        // same as Time.deltaTime, but needed to be calculated
        // manually because the TimeScale will be set to 0 when the Game is Paused.
        realtimeDeltaTime = Time.realtimeSinceStartup - lastTime;
        //Remember the last time like a stopwatch
        lastTime = Time.realtimeSinceStartup;
    }
    
    /**
     * This method is used when the ink is completely replenished at level end
     * */
    public void UpdateInkCompletely()
    {
        // Setting the counter past the animation time makes the first Lerp return the full amount,
        // so all pending ink is applied in this single call.
        inkAnimationCounter = inkReplenishAnimateTime + 1;
        UpdateInk();
    }
    
    /**
     * This method is used when new ink is added or removed
     * */
    private void UpdateInk()
    {
        //Calculation to update the amount of ink and animate it over a specified amount of time
        inkUsed = Mathf.Clamp(inkUsed - Mathf.Lerp (0, amount, (inkAnimationCounter / inkReplenishAnimateTime)), 0, inkCapacity);
        inkLevel = inkUsed;
        // The pending amount shrinks by the same share that was just applied, so the total added
        // over the whole animation never goes past the amount requested.
        amount -= (Mathf.Lerp (0, amount, (inkAnimationCounter / inkReplenishAnimateTime)));
        inkAnimationCounter += realtimeDeltaTime;
        // Once the counter passes the animation time, whatever is still pending is applied in one
        // step. The state then returns to Deleting and the amount resets to 0, which lets the next
        // replenish start from a fresh inkLevel.
        if(inkAnimationCounter > inkReplenishAnimateTime)
        {
            inkUsed = Mathf.Clamp(inkLevel - amount, 0, inkCapacity);
            state = PenStates.Deleting;
            amount = 0;
        }
    }
    
    private void MovePenToDrawingPlane()
    {
        penPosition.z = drawingAttributes.zDepth;
        penPosOnPenCam.z = drawingAttributes.zDepth;        
        transform.position = penPosOnPenCam;
    }   
    
    void LateUpdate()
    {
        
    }

    /**
     * Update drawings based on user action
     * */
    void Update()
    {
        if(GameHandler.instance == null)
        {
            return;
        }
        
        if(GameHandler.instance != null && !GameHandler.instance.inGame)
        {
            // Outside the game the pen is parked far away on z so it is not seen or hit.
            transform.position = new Vector3(0,0,20000);
            return;
        }
        
        // The hint is cleared each frame and set again only while the pen is idle over a drawing.
        Hints.instance.showDeleteHint = false;

        UpdateDeltaTime();
        penZDistance = -GameHandler.instance.cam.transform.position.z + zDepth;
        //Check Mouse buttons pressed
        
        /**
         * Control for the drawing
         * */
        if(Input.GetMouseButton(0))
        {
            deleteButtonDown = false;
            drawButtonDown = true;
        }

        /**
         * Control for the deleting
         * */
        else if(Input.GetMouseButton(1) || Input.GetButton("Delete"))
        {
            drawButtonDown = false;
            deleteButtonDown = true;
        }
       
        else
        {
            drawButtonDown = false;
            deleteButtonDown = false;
            
        }
        
        if(GameHandler.instance != null && GameHandler.instance.wiiTester != null)
        {
            // When this component is present, its buttons override the mouse state. Pressing both
            // at once cancels both.
            drawButtonDown = GameHandler.instance.wiiTester.a;
            deleteButtonDown = GameHandler.instance.wiiTester.b;
            
            if(GameHandler.instance.wiiTester.a && GameHandler.instance.wiiTester.b)
            {
                drawButtonDown = false;
                deleteButtonDown = false;
            }
        }
        
        //Mouse position
        Vector2 mousePos = Input.mousePosition;
        //Set pen position
        penPosition = GameHandler.instance.cam.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, penZDistance));
        
        penPosOnPenCam = penCam.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, -penCam.transform.position.z));
        
        //Check if mouse is on the scene
        if((Input.mousePosition.x >= -20 && Input.mousePosition.x <= Screen.width + 20) && (Input.mousePosition.y >= -20 && Input.mousePosition.y <= Screen.height + 20) )
        {
            mouseOnScreen = true;
        }
        else
        {
            mouseOnScreen = false;
        }
         //Cursor movement is the same as penmovement
        cursorPosition = Input.mousePosition;
        
        //Force z position
        penPosition.z = drawingAttributes.zDepth + zDepth;
        penPosOnPenCam.z = drawingAttributes.zDepth + zDepth;
        Vector3 camPos = penCam.transform.position;
        penCam.transform.position = camPos;
        
        transform.position = penPosOnPenCam;

        Vector3 curPos = new Vector3();
        if(workingMouseTrail != null && workingMouseTrail.Count > 0)
             curPos = (Vector3) workingMouseTrail[workingMouseTrail.Count-1];
        
        /*
         * Cursor state switching, this is the state machine of the pen
         * **/
        switch(state)
        {
            case PenStates.Deleting:
                if(deleteButtonDown)
                {
                    // A startDeleteTime of 0 means no scrub is being timed. The first frame with
                    // delete held starts the timer and the reference position.
                    if((startDeleteTime==0))
                    {
                        startDeleteTime = Time.realtimeSinceStartup;
                        startDeletePos = penPosOnPenCam;
                        deleteTimesoutOfBoundsCount = 0;
                    }
                    // A scrub must be finished within deleteAllDuration (2 s). After that the
                    // timer and crossing count start over from the current pen position.
                    if(startDeleteTime + deleteAllDuration < Time.realtimeSinceStartup)
                    {
                        startDeleteTime = Time.realtimeSinceStartup;
                        startDeletePos = penPosOnPenCam;
                        deleteTimesoutOfBoundsCount = 0;
                    }
                    // The crossing count decides which side the pen has to reach next. Even counts
                    // give mod -1, so the pen must move more than 1 unit right of the start point;
                    // odd counts give mod 1, so it must move more than 1 unit left. Only
                    // alternating crossings are counted.
                    int mod = (deleteTimesoutOfBoundsCount % 2);
                    if(mod == 0) mod = -1;
                    int threshold = 1;
                    if(mod == 1 && (startDeletePos.x - penPosOnPenCam.x) > threshold)
                    {
                        deleteTimesoutOfBoundsCount += 1;
                        // deleteTimesoutOfBounds is 3, so the fourth alternating crossing within
                        // the time window wipes all drawings (right, left, right, left). The timer
                        // is then reset.
                        if(deleteTimesoutOfBoundsCount > deleteTimesoutOfBounds)
                        {
                        Drawing.Clean(true);
                        startDeleteTime = 0;
                        deleteTimesoutOfBoundsCount = 0;
                        }
                    }
                    else if (mod == -1 && (startDeletePos.x - penPosOnPenCam.x) < threshold * mod)
                    {
                        deleteTimesoutOfBoundsCount += 1;
                        if(deleteTimesoutOfBoundsCount > deleteTimesoutOfBounds)
                        {    
                        Drawing.Clean(true);
                        startDeleteTime = 0;
                        deleteTimesoutOfBoundsCount = 0;
                        }
                    }
                    // The scrub check runs before the pen is moved to the drawing plane, and
                    // partial erasing at the pen position still happens on every frame the delete
                    // button is held.
                    MovePenToDrawingPlane();
                    DeleteDrawing(penPosition);
                }
                else
                {
                    state = PenStates.Inactive;
                }
            break;
            
            //Show or hide depending on ink animation state
            case PenStates.Replenish:
                if(hideFromStart)
                {
                    hideFromStart = false;
                }
                UpdateInk();
                 
            break;
            
            //Show or hide depending on ink animation state
            case PenStates.DeleteReplenish:
                MovePenToDrawingPlane();
                UpdateInk();
                
            break;
        }

        /**
         * do not update the buttons anymore
         * */
        if(GameHandler.instance.lockControls)
        {
            return;
        }
        
        //Drawing control
        switch (drawState) {
            case DrawStates.Drawing:
                
                MovePenToDrawingPlane();
                //Update if we have some space to draw into
                if(inkUsed >= inkCapacity){
                    ForceDrawingTroughPosition(lastPenPosition);
                    StopDrawing();                  
                    break;
                }
                
                if(CheckObstacles() == true) 
                {                   
                    //Ink tells if we have used the pen to much
                    float dist = Vector3.Distance(curPos, obstacleHit.point);
                    
                    if(!drawButtonDown)
                    {
                        ForceDrawingTroughPosition(lastPenPosition);
                        StopDrawing();
                        break;
                    }
                    
                    // If the obstacle is closer than the minimum draw distance, Update returns
                    // here, which also skips the delete and draw switches below for this frame.
                    if(dist < minimumDrawDistance)                    
                    {
                        return;
                    }

                    // Same clamp as in UpdateDrawing. With enough ink the stroke ends at the last
                    // accepted position before the obstacle. Otherwise it is cut short toward the
                    // hit point by the remaining ink.
                    float left = inkCapacity - inkUsed;

                    //If enough space to end within minimum draw distance - draw as far as possible, but keep drawing
                    if(dist < left)
                    {                      
                        // Forcing the same position twice would only rebuild the renderer again,
                        // so it is remembered in lastForcePosition.
                        if(lastPenPosition != lastForcePosition)
                        {
                            ForceDrawingTroughPosition(lastPenPosition);
                            lastForcePosition = lastPenPosition;
                            
                            RebuildDrawing();
                        }
                        
                    }                    
                    //Not enough space to draw to real point, fill what free is left, but keep drawing
                    else
                    {                        
                        float diffAngle = Mathf.Atan2(obstacleHit.point.y - curPos.y, obstacleHit.point.x - curPos.x);
                        
                        //New position may not work because of collider with obstacle, ignore this for the moment
                        Vector3 newForcePosition = curPos + new Vector3(left*Mathf.Cos(diffAngle), left*Mathf.Sin(diffAngle));
                        
                        ForceDrawingTroughPosition(newForcePosition);
                        RebuildDrawing();
                    } 
                }
                //No Obstacles
                else { 
                    
                    /**
                     * Do not allow the pen to move outside the camera bounds
                     */
                    if(!mouseOnScreen)
                    {
                        PushPenPosition();
                        StopDrawing();  
                    }
                    else if(!drawButtonDown)
                    {
                        PushPenPosition(); 
                        StopDrawing();
                    }
                    //If we still can use some more ink
                    else
                    {
                        UpdateDrawing();
                    }
                        
                }
            break;
            case DrawStates.Idle:
                ShowDeleteHint(penPosition);
            break;
        }
        
        //Control delete switch
        if(deleteButtonDown && state != PenStates.DeleteReplenish)
        {        
            state = PenStates.Deleting;
        }
        else
        {
            //Control draw switch
            if(inkUsed < inkCapacity)
            {
                if(drawState == DrawStates.Idle && drawButtonDown)
                {   
                    //Determine if there are obstacles near pen
                    if(CheckStartingObstacles() == true)
                    {
                        //Stop the drawing process if the pen will hit something
                        //Do not do anything
                    }
                    else
                        if(mouseOnScreen)
                        {
                            MovePenToDrawingPlane();
                            StartDrawing();
                        }
                }
            }
        }
        
        if(hideFromStart)
        {
            transform.position = new Vector3(0,0,20000);
        }
        cursorLastFrame = cursorPosition;
        penPositionLastFrame = penPosition;
        // The share of ink remaining is clamped to 0..1 for the display. It is NaN when
        // inkCapacity and inkUsed are both 0.
        inkPercentage = Mathf.Clamp(1-inkUsed/inkCapacity, 0, 1);
    }
          
    public bool IsDrawing
    {   
        get
        {
            return drawState == DrawStates.Drawing;
        }
    }            
    
    //Pushes pen position onto working trail array of drawing
    private void ForceDrawingTroughPosition(Vector3 position)
    {
        if(workingMouseTrail.Count == 0) 
        {        
            workingMouseTrail.Add(position);
            return;
        }   
        float distance = Vector3.Distance((Vector3) workingMouseTrail[workingMouseTrail.Count-1], position);
        
        
        
        // Points 0.1 or less from the last trail point are dropped, so a pen that is not moving
        // adds nothing to the trail.
        if(distance > 0.1f && distance < 0.2f)
        { 
            workingMouseTrail.Add(position); 
        }
        
        //Slow down speed of the drawing            
        if(distance >= 0.2f)
        { 
           //Start point
           Vector3 out2 = position;
           Vector3 in2 = (Vector3) workingMouseTrail[workingMouseTrail.Count-1];
           
           float diffAngle = Mathf.Atan2(out2.y - in2.y, out2.x - in2.x); 
           
           Vector3 forcePosition = new Vector3(in2.x + 0.2f * Mathf.Cos(diffAngle), in2.y + 0.2f * Mathf.Sin(diffAngle)); 
           
           //Force point
           workingMouseTrail.Add(forcePosition);
           
           forcePosition = new Vector3(in2.x + 0.3f * Mathf.Cos(diffAngle), in2.y + 0.3f * Mathf.Sin(diffAngle));
           workingMouseTrail.Add(forcePosition); 
           forcePosition = new Vector3(in2.x + 0.4f * Mathf.Cos(diffAngle), in2.y + 0.4f * Mathf.Sin(diffAngle));
           workingMouseTrail.Add(forcePosition);

           //Point before actual point
           forcePosition = new Vector3(out2.x - 0.4f * Mathf.Cos(diffAngle), out2.y - 0.4f * Mathf.Sin(diffAngle));
           workingMouseTrail.Add(forcePosition); 
           forcePosition = new Vector3(out2.x - 0.3f * Mathf.Cos(diffAngle), out2.y - 0.3f * Mathf.Sin(diffAngle));
           workingMouseTrail.Add(forcePosition);
           forcePosition = new Vector3(out2.x - 0.2f * Mathf.Cos(diffAngle), out2.y - 0.2f * Mathf.Sin(diffAngle));
           workingMouseTrail.Add(forcePosition);
           
           //Add real point
           workingMouseTrail.Add(position);           
        }
    }
    
    /// <summary>
    /// Pushes the pen position.
    /// </summary>
    private void PushPenPosition()
    {
        ForceDrawingTroughPosition(penPosition);        
    }
    
    /// <summary>
    /// Starts the drawing.
    /// </summary>
    private void StartDrawing()
    {
        drawState = DrawStates.Drawing;
        workingInk = 0;
        
        workingMouseTrail.Clear();
        PushPenPosition();

        workingGo = (GameObject)Instantiate(drawingPrefab, new Vector3(), Quaternion.AngleAxis(0, Vector3.up));
        workingGo.rigidbody.detectCollisions = false;
        
        workingGo.name = "Working Drawing";
        workingDrawing = (Drawing)workingGo.AddComponent(typeof(Drawing));
        lr = (LineRenderer)workingGo.AddComponent(typeof(LineRenderer));
        lr.SetWidth(width, width);
        lr.material = drawingAttributes.notPhysicalYet;
        lr.material.renderQueue = drawingAttributes.layer;
        lr.useWorldSpace = false;

        lastPenPosition = penPosition;
    }
    
    private void AssignDrawingCollidersLayer()
    {
        //Get all GameObjects in drawing
        Transform drawing = workingGo.transform;    
        //Check all children of new drawing for drawing colliders
        for(int i = 0; i< drawing.childCount; i++)
        {
           Transform child = drawing.GetChild(i);           
           child.gameObject.layer = drawingCollidersLayerId;
        }
    }
    
    private void AssignDrawingLayer()
    {
       workingGo.layer = drawingLayerId;
    }
    
    /// <summary>
    /// Creates a capsule collider between all the points in workingMouseTrail
    /// </summary>
    private void CreateCollidersCapsule()
    {
        // The Douglas-Peucker tolerance is 0.5 for trails of 100 points or more and 0.2 for
        // shorter ones, so short strokes keep more detail.
        float trashHol = 0.5f;
        if(workingMouseTrail.Count < 100)
        {
            trashHol = 0.2f;
        }
        //Remember trail before douglaspeucker
        ArrayList defaultTrail = (ArrayList)workingMouseTrail.Clone();
        //Apply Dounglas-peucker
        workingMouseTrail = Utility.DouglasPeuckerReductionAL(workingMouseTrail, trashHol);
        
        Vector3 in2 = Vector3.zero;
        Vector3 out2 = Vector3.zero;
        Vector3 diff = Vector3.zero;
        float diffMag = 0.0f;
        
        
        // If the reduction leaves only two points and they are less than 1 unit apart on either
        // axis, the stroke is rebuilt from the unreduced trail's first point plus its westmost,
        // eastmost, max-y and min-y points. This gives a small or straight stroke several segments
        // instead of one. Points can repeat when one point is the extreme in more than one
        // direction.
        if(workingMouseTrail.Count == 2)
        {
        in2 = (Vector3) workingMouseTrail[1];
           out2 = (Vector3) workingMouseTrail[0];
           
           if(!(System.Math.Abs(in2.x - out2.x) >= 1.0 && System.Math.Abs(in2.y - out2.y) >= 1.0))
           {
        
                workingMouseTrail = (ArrayList)defaultTrail.Clone();
                defaultTrail.Clear();
                
                defaultTrail.Add(workingMouseTrail[0]);
                
                int westIndex = 0;
                int eastIndex = 0;
                int northIndex = 0;
                int southIndex = 0;
                
                for(int i = 1; i < workingMouseTrail.Count; i++)
                {
                    Vector3 currentIndexPoint = (Vector3)workingMouseTrail[i];
                    if(currentIndexPoint.x < ((Vector3)workingMouseTrail[westIndex]).x)
                    {
                        westIndex = i;
                    }
                    if(currentIndexPoint.x > ((Vector3)workingMouseTrail[eastIndex]).x)
                    {    
                        eastIndex = i;
                    }
                    if(currentIndexPoint.y < ((Vector3)workingMouseTrail[northIndex]).y)
                    {
                        northIndex = i;
                    }
                    if(currentIndexPoint.y > ((Vector3)workingMouseTrail[southIndex]).y)
                    {
                        southIndex = i;
                    }
                }
                
                defaultTrail.Add(workingMouseTrail[westIndex]);
                defaultTrail.Add(workingMouseTrail[eastIndex]);
                defaultTrail.Add(workingMouseTrail[southIndex]);
                defaultTrail.Add(workingMouseTrail[northIndex]);
                
                workingMouseTrail = (ArrayList)defaultTrail.Clone();
            }
        }
        
        
        //The ugly: Create graphical code
        for(int i = 1; i < workingMouseTrail.Count; i++)
        {
            
            
            in2 = (Vector3) workingMouseTrail[i-1];
            out2 = (Vector3) workingMouseTrail[i];
            
            GameObject segment = new GameObject("segment " + i);
            segment.layer = triggersLayerId;            
            
            // Only the first segment is tagged, and only it gets the sound object.
            if(i == 1)
            {
                segment.tag = "Drawings";
            }
            
            segment.transform.parent = workingGo.transform;
            CapsuleCollider cc = (CapsuleCollider)segment.AddComponent(typeof(CapsuleCollider));
            cc.material = drawingAttributes.physicsMaterial;
            cc.radius = width * 0.5f;
            // Direction 0 lays the capsule along its local x axis, which the z rotation below
            // points along the segment.
            cc.direction = 0;
            
            
            float diffAngle = Mathf.Atan2(out2.y - in2.y, out2.x - in2.x);            
            // 57.29578 converts radians to degrees for Quaternion.AngleAxis.
            float dir = diffAngle * (57.29578f);
            
            //If first spawn - else it overlaps pen
            if(i == 1){
                in2 = new Vector3(in2.x+cc.radius*Mathf.Cos(diffAngle), in2.y + cc.radius*Mathf.Sin(diffAngle), 0);
            }
            //If last spawn second time - small hack to make it look better
            if(i == (workingMouseTrail.Count-1)){
                out2 = new Vector3(out2.x-cc.radius*Mathf.Cos(diffAngle), out2.y - cc.radius*Mathf.Sin(diffAngle), 0);
            }
            
            diff = out2 - in2;
            diffMag = diff.magnitude;
            // A capsule's height includes both hemispherical caps, so the straight part equals the
            // segment length.
            cc.height = diffMag + 2*cc.radius;
            
            segment.transform.localPosition = (in2 + out2) * 0.5f;
            segment.transform.rotation = Quaternion.AngleAxis (dir, Vector3.forward);
        }
    }
    
    private void AddSound(Drawing _d, Vector3 _pos)
    {
        GameObject ds = new GameObject("drawingSound");
        ds.transform.parent = _d.transform;
        _d.drawingSoundGo = ds;
        ds.transform.position = _pos;
        ds.AddComponent(typeof(AudioSource));
        ds.audio.clip = drawingAttributes.fallSound;
        ds.audio.playOnAwake = false;
        ds.audio.rolloffFactor = 0;
        
        Audio a = (Audio)ds.AddComponent(typeof(Audio));
        a.soundDist = 200;
        a.volume = 0.4f;
    }    
    
    /// <summary>
    /// Creates a box collider between all the points in workingMouseTrail
    /// </summary>
    private void CreateCollidersBox()
    {
        
        // Box colliders use a coarser reduction: 2 for trails of 100 points or more, 0.7 below.
        float trashHol = 2f;
        if(workingMouseTrail.Count < 100)
        {
            trashHol = 0.7f;
        }
        //Apply Dounglas-peucker              
        workingMouseTrail = Utility.DouglasPeuckerReductionAL(workingMouseTrail, trashHol);
        
        Vector3 in2 = Vector3.zero;
        Vector3 out2 = Vector3.zero;
        Vector3 diff = Vector3.zero;
        float diffMag = 0.0f;
        
        //The ugly: Create graphical code
        for(int i = 1; i < workingMouseTrail.Count; i++)
        {
            in2 = (Vector3) workingMouseTrail[i-1];
            out2 = (Vector3) workingMouseTrail[i];
            
            GameObject segment = new GameObject("segment " + i);    
            // layerTriggers holds a shifted bit mask, not a layer index; the cast passes that mask
            // value as the layer.
            segment.layer = (int)layerTriggers;
            
            if(i == 1)
            {
                segment.tag = "Drawings";
            }
            
            segment.transform.parent = workingGo.transform;
            BoxCollider box = (BoxCollider)segment.AddComponent(typeof(BoxCollider));
            box.material = drawingAttributes.physicsMaterial;
 
            float diffAngle = Mathf.Atan2(out2.y -  in2.y, out2.x - in2.x);
            float dir = diffAngle * (57.29578f);

            diff = out2 - in2;
            diffMag = diff.magnitude;
            
                                                            //Some magic numbers
            box.size = new Vector3(width, diffMag + 1f, 10);
            segment.transform.localPosition = (in2 + out2) * 0.5f;            
          
            
            segment.transform.rotation = Quaternion.AngleAxis (dir + 90, Vector3.forward);
            
            
            //Add sound to the first segment
            if(i == 1)
            {
                GameObject ds = new GameObject("drawingSound");
                ds.transform.parent = workingGo.transform;
                ds.transform.position =  segment.transform.position;
                ds.AddComponent(typeof(AudioSource));
                ds.audio.clip = drawingAttributes.fallSound;
                ds.audio.playOnAwake = false;
                ds.audio.rolloffFactor = 0;
                
                Audio a = (Audio)ds.AddComponent(typeof(Audio));
                a.soundDist = 200;
                a.volume = 0.4f;
            }
        }
    }
    
    /// <summary>
    /// Stops the drawing.
    /// </summary>
    private void StopDrawing()
    {
        //trigger idle state
        drawState = DrawStates.Idle;
        
        //Remove too small drawings
        if(!(workingInk >= minimumDrawDistance && workingInk >= 1f))
        {
            inkUsed -= workingInk;
            workingInk = 0;
            Destroy(workingGo);
            return;
        }
        
        //Finale rebuild of last point
        RebuildDrawing();
        //Remaining tasks, set up gameobject, collider and register it with the collision controller
        //Set drawing attributes
        SetDrawingAttributues();
        SetLineRendererAttributes();
        
        
        //Get array of colliders between points
        if(useBoxcolliders)
        {
            CreateCollidersBox();
            
        }
        else
        {
            CreateCollidersCapsule();
        }

        //Set physics attributes & splash
        bool hitColliders = DrawingOverlapsCollider();
        
        SetPhysicsAttributes();
        
        SetCollisionSparksAttributes();       
        
        workingGo.AddComponent(typeof(DrawingsSound));
               
        // The stored trail is the reduced trail used for the colliders. FindConnections later
        // reads it in point pairs.
        workingDrawing.mousetrail = (ArrayList)workingMouseTrail.Clone();
        
        // Because of short-circuit evaluation, CombineDrawings runs only when the stroke does not
        // touch a physical object. If a merge happens, it adds the sound itself.
        if(!hitColliders && !CombineDrawings()) AddSound(workingDrawing, (Vector3)workingDrawing.mousetrail[workingDrawing.mousetrail.Count/2]);

        // The layers are assigned after combining. Until then, the new stroke's segments stay off
        // the DrawingColliders layer, so the combine queries find only other drawings.
        AssignDrawingCollidersLayer();
        AssignDrawingLayer();
 
        // A stroke that touches a rigidbody is still built fully and then deleted through
        // Drawing.Delete.
        if(hitColliders)
        {
            workingDrawing.Delete(true);
        }
        
        //Reset ink we know is used
        workingInk = 0;
    }
        
    /// <summary>
    /// Checks if drawing (workingDrawing) overlaps with a physical object.
    /// This is done by a linecast between all the points of the trail
    /// </summary>
    
    private bool DrawingOverlapsCollider()
    {       
        for(int i = 1; i < workingMouseTrail.Count; i++)
        {
            Vector3 start = (Vector3)workingMouseTrail[i - 1];
            Vector3 end = (Vector3) workingMouseTrail[i];
            
            RaycastHit hit;
            if(Physics.Linecast(start, end, out hit, (int)layerPhysicsColliders))
            {
            //Attached to physical object, not to the ground
            if(hit.rigidbody)
            {
                return true;
            }
            }
        }
        return false;
    }    
    
    private bool CombineDrawings()
    {
        RaycastHit hit;
        //ArrayList of drawings to combine
        ArrayList combineArr = new ArrayList();
        
        //Check each drawing for collision in the end
        for(int i = 1; i < workingMouseTrail.Count; i+=1)
        {
            Vector3 start = (Vector3)workingMouseTrail[i - 1];
            Vector3 end = (Vector3) workingMouseTrail[i];
            
            // Small spheres at each trail point find drawings this stroke merely touches, and the
            // linecast below finds drawings it crosses. Both only consider colliders with an
            // attached rigidbody that is not the stroke itself.
            Collider[] colliders = Physics.OverlapSphere(start, 0.1f, layerDrawingColliders);
            
            for(int j = 0; j < colliders.Length; j++)
            {
                if(colliders[j].attachedRigidbody == null) continue;
                if(colliders[j].attachedRigidbody.gameObject != workingGo)
                {
                    if(!combineArr.Contains(colliders[j].attachedRigidbody.gameObject))
                    {                        
                        //Get root for each drawing
                        GameObject subDrawing = colliders[j].attachedRigidbody.gameObject;
                
                        //If they have a remove rigidbody child component they should be inverted                                           
                        if(subDrawing.GetComponentInChildren(typeof(RemoveRigidbody)) != null && subDrawing.transform.parent != null)
                        {
                            subDrawing = subDrawing.transform.parent.gameObject;
                            Drawing d = null;
                            while(subDrawing.transform.parent != null && d == null)
                            {                                
                                if(subDrawing.GetComponentInChildren(typeof(RemoveRigidbody)) != null)
                                {
                                    d = (Drawing) subDrawing.GetComponent(typeof(Drawing));
                                }
                                    
                                subDrawing = subDrawing.transform.parent.gameObject;
                            }                                                      
                        }
                        combineArr.Add(subDrawing); 
                        
                        Component[] cc;
                        if(useBoxcolliders)
                        {
                            cc = subDrawing.GetComponentsInChildren(typeof(BoxCollider));
                        } else
                        {
                            cc = subDrawing.GetComponentsInChildren(typeof(CapsuleCollider));
                        }
                                                
                        for(int k = 0; k < cc.Length; k++) 
                        {
                            Collider col = (Collider)cc[k];
                            // Found colliders are moved to Default, which layerDrawingColliders
                            // excludes. The next Linecast on the same segment then passes through
                            // them, and the while loop moves on to the next drawing along the
                            // line.
                            col.gameObject.layer = (int)layerDefault;
                        }
                    }
                }
            }
            
            //Collide with ALL the drawings along the whole trail - array keeps unique values
            while(Physics.Linecast(start, end, out hit, layerDrawingColliders))
            {
                // The linecast would hit a collider without a rigidbody again and again, so the
                // search along this segment ends there.
                if(hit.rigidbody == null)
                {
                    break;
                }
                
                if(hit.rigidbody.gameObject != workingGo)
                {
                    if(!combineArr.Contains(hit.rigidbody.gameObject))
                    
                    {
                        //Get root for each drawing
                        GameObject subDrawing = hit.rigidbody.gameObject;
                
                        //If they have a remove rigidbody child component they should be inverted
                        if(subDrawing.GetComponentInChildren(typeof(RemoveRigidbody)) != null && subDrawing.transform.parent != null)
                        {
                            subDrawing = subDrawing.transform.parent.gameObject;
                            Drawing d = null;
                            while(subDrawing.transform.parent != null && d == null)
                            {              
                                if(subDrawing.GetComponentInChildren(typeof(RemoveRigidbody)) != null)
                                {
                                    d = (Drawing) subDrawing.GetComponent(typeof(Drawing));
                                }
                                    
                                subDrawing = subDrawing.transform.parent.gameObject;
                            }                                                      
                        }                        
                        combineArr.Add(subDrawing);
                        
                        //Change colliders to default (Excludes raycast)
                        Component[] cc;
                        if(useBoxcolliders)
                        {
                            cc = subDrawing.GetComponentsInChildren(typeof(BoxCollider));
                        } else
                        {
                            cc = subDrawing.GetComponentsInChildren(typeof(CapsuleCollider));
                        }                        
                        for(int k = 0; k < cc.Length; k++) 
                        {
                            Collider col = (Collider)cc[k];
                            col.gameObject.layer = (int)layerDefault;
                        }
                    }
                }
            }          
        }
        
        //Combine path
        if(combineArr.Count > 0)   
        {
            //Combine object naming
            GameObject combineDrawing = (GameObject)Instantiate(drawingPrefab, new Vector3(), Quaternion.AngleAxis(0, Vector3.up));
            combineDrawing.name = "Combined drawing "+combineDrawing.GetInstanceID();
            
            
            //Save combine mass
            float combineMass = workingGo.rigidbody.mass;
            float combineInk = workingInk;
            
            
            // The stroke loses its own joint, sounds and attributes and gets a RemoveRigidbody
            // marker. That marker is what the root walk above uses to recognise merged parts.
            RemoveComponentsFromCombinedDrawing(workingGo);
            
            DrawingPart workingPart = (DrawingPart)workingGo.AddComponent(typeof(DrawingPart));
            workingPart.inkAmount = workingDrawing.inkAmount;
            workingPart.deleteEffect = workingDrawing.deleteEffect;
            workingPart.lineRenderPos = workingDrawing.lineRenderPos;
            workingPart.mousetrail = (ArrayList)workingDrawing.mousetrail.Clone();
            
            //Get sound pos pos
            Vector3 sndPos = (Vector3)workingPart.mousetrail[workingPart.mousetrail.Count/2];
            //Destroy drawing object, keeping it bypasses the Destroy(GameObject) thus not utilizing the object
            Destroy(workingDrawing);
            
            //Make working drawing part of new rigidbody
            workingGo.transform.parent = combineDrawing.transform;
            //Loop all gameobject in rigid body combine drawing array
            for(int i = 0; i < combineArr.Count; i++)
            {
                GameObject subWasDrawing = (GameObject)combineArr[i];

                //Adding back the drawing colliders layer to all points
                Component[] caps = subWasDrawing.GetComponentsInChildren(typeof(CapsuleCollider));
                // Capsule colliders return to the DrawingColliders layer after the Default switch
                // above, so the merged parts can be hit again by later strokes and erasing. Box
                // colliders are not restored here.
                foreach (CapsuleCollider col in caps) 
                {
                    col.transform.gameObject.layer = drawingCollidersLayerId;
                }
                    
                //Get drawing attributes and store as partdrawing
                Drawing subDrawingInst = (Drawing)subWasDrawing.GetComponent(typeof(Drawing));        
    
                //Destroy sound object
                Destroy(subDrawingInst.drawingSoundGo);
    
                combineInk += subDrawingInst.inkAmount;
    
    
                // Parts of a drawing that was already combined already carry DrawingPart
                // components, so a part is added only to plain drawings.
                if(!subDrawingInst.isCombined)
                {
                    DrawingPart subDrawingInstPart = (DrawingPart)subWasDrawing.AddComponent(typeof(DrawingPart));
                    subDrawingInstPart.inkAmount = subDrawingInst.inkAmount;
                    subDrawingInstPart.deleteEffect = subDrawingInst.deleteEffect;
                    subDrawingInstPart.lineRenderPos = subDrawingInst.lineRenderPos;
                }
                //Destroy drawing script from game object
                Destroy(subDrawingInst);
    
                //Append mass of subdrawing
                combineMass += subWasDrawing.rigidbody.mass;
    
                RemoveComponentsFromCombinedDrawing(subWasDrawing);
    
                //Make all the pieces part of a shared parent
                combineDrawing.rigidbody.mass = combineMass;
                subWasDrawing.transform.parent = combineDrawing.transform;
    
            }
            
            //Apply drawingAttribute to combine drawing
            Drawing combinedDrawingAttributes = (Drawing)combineDrawing.AddComponent(typeof(Drawing));
            combinedDrawingAttributes.isCombined = true;
            combinedDrawingAttributes.inkAmount = combineInk;
            combinedDrawingAttributes.deleteEffect = drawingAttributes.particleOnDeleteEffect;
            combinedDrawingAttributes.combined = true;
            combinedDrawingAttributes.rigidbody.isKinematic = false;
            
            
            combineDrawing.AddComponent(typeof(DrawingsSound));
            
            AddSound(combinedDrawingAttributes, sndPos);
            
            return true;
        }
        return false;
    }
    
    private static RaycastHit FindRootDrawingGameObject(RaycastHit rh, ArrayList combineArr)
    {
        GameObject subDrawing = rh.rigidbody.gameObject;

        //Get root for each drawing
        while(subDrawing.GetComponent(typeof(Drawing)) == null)
        {
            // Climbs to the nearest ancestor with a Drawing component. This needs each parent on
            // the way to have a rigidbody.
            subDrawing = subDrawing.rigidbody.transform.parent.rigidbody.gameObject;                
        }
                
     
        combineArr.Add(subDrawing);

        return rh;
    }
    
    private void RemoveComponentsFromCombinedDrawing(GameObject go)
    {
        Destroy(go.GetComponent(typeof(ConfigurableJoint)));
                
        go.AddComponent(typeof(RemoveRigidbody));
        Destroy(go.GetComponent(typeof(DrawingsSound)));
        Destroy(go.audio);
        Destroy(go.GetComponent(typeof(ColissionParticleScript)));
        Destroy(go.GetComponent(typeof(ObjectAttributes)));
    }
    
    /// <summary>
    /// Sets the collision sparks attributes.
    /// </summary>
    private void SetCollisionSparksAttributes()
    {
        ColissionParticleScript cps = (ColissionParticleScript)workingGo.AddComponent (typeof(ColissionParticleScript));
        cps.minCollisionVelocity = 1000;
        cps.particleSystem = drawingAttributes.particleEffect;
    }
    
    /// <summary>
    /// Sets the physics attributes.
    /// </summary>
    private void SetPhysicsAttributes()
    {
        workingGo.rigidbody.detectCollisions = true;
        
        workingGo.rigidbody.isKinematic = false;
                
        //With ink being dependent on width is relevant
        workingGo.rigidbody.mass = workingInk * drawingAttributes.densityScaleFactor * 6;
        
        //Wake it up for constrained physics
        workingGo.rigidbody.WakeUp();
    }
    
    /// <summary>
    /// Sets the line renderer attributes.
    /// </summary>
    private void SetLineRendererAttributes()
    {
        lr.material = drawingAttributes.material;
        //set the layer to be used
        lr.material.renderQueue = drawingAttributes.layer;
    }    
    
    /// <summary>
    /// Sets the drawing attribues.
    /// </summary>
    private void SetDrawingAttributues()
    {
        workingDrawing.tag = "Drawings";
        workingDrawing.name = "Drawing (" + workingDrawing.GetInstanceID() + ")";
        workingDrawing.inkAmount = workingInk;
        workingDrawing.deleteEffect = drawingAttributes.particleOnDeleteEffect;        
    }
    
    /// <summary>
    /// Rebuilds the drawing according to the works trail points and updates the line renderer.
    /// </summary>
    private void RebuildDrawing()
    {
        //Redraw line renderer
        lr.SetVertexCount(workingMouseTrail.Count);
                       
        for(int i = 0; i < workingMouseTrail.Count; i++)
        {   
            lr.SetPosition(i, (Vector3) workingMouseTrail[i]);
        }
    }
    
    /// <summary>
    /// Updates the drawing.
    /// </summary>
    private void UpdateDrawing()
    {
        //Magnitude 
        float diff = Vector3.Distance(penPosition, lastPenPosition);
         
        //Check if pen is drawing to close
        if(diff < minimumDrawDistance)
        {
            PushPenPosition();  
            return; 
        }
              
        float left = inkCapacity - inkUsed;
        
        //If we can finish this drawing, just do it from the penPosition
        if(diff < left)
        {
            PushPenPosition();  
        }
        //Not enough ink for whole distance, fill what is left and stop making more for next call.update iteration
        else
        {
            //New position is not correct as it fails to work with obstacles, scrap it for now - removed rotation for now
            float diffAngle = Mathf.Atan2(penPosition.y - lastPenPosition.y, penPosition.x - lastPenPosition.x);
            
            //We need to redefine diff because of this newPosition becomes the end position for the drawing, simulating we fill it all
            penPosition = lastPenPosition + new Vector3(left*Mathf.Cos(diffAngle), left*Mathf.Sin(diffAngle));
            
            // diff must match the shortened move so that inkUsed reaches exactly inkCapacity. The
            // next Update then ends the drawing through the inkUsed >= inkCapacity branch.
            diff = left;
            PushPenPosition();  
        }
        
        //Update line renderer
        RebuildDrawing();   
        
        //Update work stuff
        workingInk += diff;
        // Ink is charged by straight distance between accepted pen positions, not by trail length,
        // so the points added in ForceDrawingTroughPosition cost nothing.
        inkUsed += diff;
        distanceDrawn += diff;

        //For ddetermine if it is the player that has moved
        lastSegment = penPosition - lastPenPosition;
        //Save last position for next description - width is included in minimum distance
        lastPenPosition = penPosition;
        CheckForCombineFeedBack();
    }    
    
    private void CheckForCombineFeedBack()
    {
        // While the circle is showing, no new check runs, so feedback appears at most once per
        // second.
        if(combineCircle.active)
            return;

        Collider[] hitColliders = Physics.OverlapSphere(penPosition, 0.5f, layerDrawingColliders);
        if(hitColliders.Length > 0)
        {
            combineCircle.active = true;
            Tools.Invoke("StopCombineCircle", 1f, gameObject);
        }
    }
    
    private void StopCombineCircle()
    {
        combineCircle.active = false;
    }
    
    /// <summary>
    /// Update what should be showed regardning the remaining ink, used ony by the showing ink object
    /// </summary>
    public float RemainingInk
    {
        get
        {
            return inkPercentage;
        }
    }
    
    /// <summary>
    /// Replenish ink used for ink animations amount defines the number
    /// </summary>
    public void ReplenishInk(float amount, bool movePen)
    {
        if(movePen) 
        {
            AnimateReplenishDelete(amount);
        }
        else
        {
            AnimateReplenish(amount);
        }
    }
    
    /// <summary>
    /// Replenish ink used for lava spawning amount defines the number
    /// </summary>
    public void ReplenishInkFromPickup(float amount, bool movePen)
    {
        if(movePen) 
        {
            AnimateReplenishDelete(amount);
        }
        else
        {
            AnimateReplenish(amount);
        }
        // Pickups are counted separately so that HandleMosterStealing can undo them back to the
        // last checkpoint.
        inkSinceLastCheckPoint += amount;
    }
    
    public void HandleMosterStealing()
    {
        if(!SettingsHandler.fullMarker)
        {
            Drawing.Clean(false);
                                            //Really should be distance between spawning point and monster head
            AnimateReplenishDelete(inkUsed - (inkCapacity - inkSinceLastCheckPoint));
        }
    }
    
    /// <summary>
    /// Given an amount the delete animation is updated
    /// </summary>
    void AnimateReplenishDelete(float amount)
    {
        // inkLevel is captured only when no animation is pending. A replenish that arrives
        // mid-animation is added to the pending amount and restarts the counter instead of
        // resetting the base level.
        if(this.amount == 0){
            inkLevel = inkUsed;
        }
        this.amount += amount;
        inkAnimationCounter = 0.0f;
        state = PenStates.DeleteReplenish;
    }
    
    /// <summary>
    /// Given an amount the replenish animation is updated
    /// </summary>
    void AnimateReplenish(float amount)
    {
        // Same rule as AnimateReplenishDelete: the base level is captured only when nothing is
        // pending, and new amounts stack onto the running animation.
        if(this.amount == 0){
            inkLevel = inkUsed;
            
        }
        this.amount += amount;
        inkAnimationCounter = 0.0f;
        state = PenStates.Replenish;
    }
    
    public void AdjustScore(float amount)
    {
        Message.Instance.Send("score", "AddToScore", amount);        
    }
    
    private void ShowDeleteHint(Vector3 origin)
    {
        Vector3 penStart = penPosition + (Vector3.forward * 10);
        Vector3 penEnd = penPosition - (Vector3.forward * 10);
        RaycastHit hit;
    
        if(Physics.Linecast(penStart, penEnd, out hit, layerDrawingColliders) && hit.collider.attachedRigidbody != null)
        {
            Hints.instance.showDeleteHint = true;
        }
    }
    
    /// <summary>
    /// Linecasts from pen position, checks if it colldies with a drawings rigidbody and checks its mousetrails for collision, if there is.
    /// it removes the drawing_part and drops the rest.
    /// </summary>
    private void DeleteDrawing(Vector3 origin)
    {
        Vector3 penStart = penPosition + (Vector3.forward * 10);
        Vector3 penEnd = penPosition - (Vector3.forward * 10);
        RaycastHit hit;
         
        if(Physics.Linecast(penStart, penEnd, out hit, layerDrawingColliders))
        {
            DrawingPart dp = null;
           
            // The hit collider's parent is the part object, because segments are children of the
            // drawing or part game object.
            Transform subDrawing = hit.collider.transform.parent;
            dp = (DrawingPart)subDrawing.GetComponent(typeof(DrawingPart));
            Drawing removeFrom = (Drawing)Tools.GetComponentInParents(hit.collider.transform, typeof(Drawing));
            
            // A plain drawing without parts is deleted whole.
            if(dp == null)
            {
                removeFrom.Delete(true);
                return;
            }
            
            // The erased part's ink is refunded with the pen-moving animation and subtracted from
            // the drawing's total.
            ReplenishInk(dp.inkAmount, true);
            removeFrom.inkAmount -= dp.inkAmount;
            dp.SpawnInkParticles();
            Destroy(dp.gameObject);

            //Get all the drawing_parts (remaining)
            Component[] drawingParts = removeFrom.GetComponentsInChildren(typeof(DrawingPart));
            // The array holds every remaining part except the one that was hit, so it is one
            // shorter than the components found. Destroy takes effect only at the end of the
            // frame, so the hit part is still among them.
            DrawingPart[] dps_ = new DrawingPart[drawingParts.Length-1];
            int k = 0;
            for(int i = 0; i< drawingParts.Length; i++)
            {
                DrawingPart part = (DrawingPart) drawingParts[i];
                //All the drawing parts are drawingparts save the one we hit meaning that those gameobject != go
                if(part.gameObject == dp.gameObject)
                {
                dp.MakeColliderPoints();     
                    continue;                 
                } else
                {
                    dps_[k] = (DrawingPart)drawingParts[i];   
                    dps_[k].MakeColliderPoints();
                    k++;
                }
            }
            
            ArrayList connections = new ArrayList();
            
            //New connection test
            connections = FindConnections(dp, dps_);
            
            // If the erased part touched exactly one other part, all the remaining parts are
            // grouped as one new drawing and are not split up.
            if(connections.Count == 1)
            {
                GameObject combineDrawing = new GameObject("DrawingRecombined"+(int)Time.realtimeSinceStartup);
                
                float combineMass = 0;
                
                for(int i = 0; i < dps_.Length; i++)
                {
                    if(dps_[i].gameObject == dp.gameObject){
                        continue;
                    }
                                   
                    dps_[i].transform.parent = combineDrawing.transform;           
                    combineMass += dps_[i].inkAmount;
                }
                Drawing combinedDrawing = (Drawing)combineDrawing.AddComponent(typeof(Drawing));
                combinedDrawing.deleteEffect = dp.deleteEffect;
                combinedDrawing.combined = true;
                combinedDrawing.isCombined = true;
                // The new object has no rigidbody yet. If one appears, AddRB adds it after the
                // next physics step instead.
                if(combinedDrawing.gameObject.rigidbody != null)
                {
                    StartCoroutine (AddRB(combinedDrawing.gameObject));

                }
                else
                {
                    combinedDrawing.gameObject.AddComponent (typeof(Rigidbody));
                }
                // Same mass rule as a new stroke: ink × densityScaleFactor × 6.
                combinedDrawing.rigidbody.mass = combineMass * drawingAttributes.densityScaleFactor * 6;
                combinedDrawing.inkAmount = combineMass;
                
                CreateJoint2D(combineDrawing);
                
                Destroy(removeFrom.gameObject);
            }
            else
            {
                
                // Otherwise the parts are split into groups that are connected through
                // intersecting trails. Each group is found by a breadth-first search starting from
                // one neighbour of the erased part, and usedLines keeps any part from joining two
                // groups. Parts that are not reachable from the erased part's neighbours get no
                // group and go with the destroyed parent.
                ArrayList combines = new ArrayList();
                ArrayList usedLines = new ArrayList();
                for(int i = 0; i < connections.Count; i++)
                {
                    DrawingPart firstDp = (DrawingPart) connections[i];
                    ArrayList combine = new ArrayList();
                    ArrayList toDoChecks = new ArrayList();
                    
                        if(usedLines.Contains(firstDp)) continue;
                        combine.Add(firstDp);
                        usedLines.Add(firstDp);
                    
                    toDoChecks = FindConnections(firstDp, dps_);
                    //Iterate through connected tails until no new tails are added
        
                    while(toDoChecks.Count > 0)
                    {
                        DrawingPart dp_ = (DrawingPart) toDoChecks[0];
                        ArrayList dp_Connections = new ArrayList();
                        
                        dp_Connections = FindConnections(dp_, dps_);
                                          
                        if(!combine.Contains(dp_)) {
                            combine.Add(dp_);
                            if(!usedLines.Contains(dp_)){
                                usedLines.Add(dp_);
                            }
                        }
                        toDoChecks.RemoveAt(0);
                        for(int j = 0; j < dp_Connections.Count; j++)
                        {
                            if(!combine.Contains(dp_Connections[j]) && !usedLines.Contains(dp_Connections[j]))
                            {
                                toDoChecks.Add(dp_Connections[j]);                    
                                usedLines.Add(dp_Connections[j]);
                            }
                        }
                    }
                    combines.Add(combine);
                }
                ArrayList combinedDrawings = new ArrayList();
                
                for(int i = 0; i < combines.Count; i++)
                {
                    if(((ArrayList)combines[i]).Count == 0) continue;
                    
                    GameObject combineDrawing = new GameObject("DrawingRecombined"+i);
                    
                    float combineMass = 0;
                
                        for(int j = 0; j < ((ArrayList)combines[i]).Count; j++)
                        {
                            DrawingPart combined_ = (DrawingPart) ((ArrayList)combines[i])[j];
                            combined_.transform.parent = combineDrawing.transform;
                            combineMass += combined_.inkAmount;
                        }
               
                    Drawing combinedDrawing = (Drawing)combineDrawing.AddComponent(typeof(Drawing));
                    combinedDrawing.combined = true;
                    combinedDrawing.isCombined = true;
                    combinedDrawing.deleteEffect = removeFrom.deleteEffect;
                    combinedDrawing.inkAmount = combineMass;
                    combinedDrawing.gameObject.AddComponent (typeof(Rigidbody));
                    combinedDrawing.rigidbody.mass = combineMass * drawingAttributes.densityScaleFactor * 6;
                    CreateJoint2D(combineDrawing);
                    combinedDrawings.Add(combineDrawing);
                }
                
                Destroy(removeFrom.gameObject);
            }
        }
    }
    
    private ArrayList FindConnections(DrawingPart dp, DrawingPart[] parts)
    {
        ArrayList connections = new ArrayList();
        Vector3 p11 = Vector3.zero;
        Vector3 p12 = Vector3.zero;
        Vector3 p21 = Vector3.zero;
        Vector3 p22 = Vector3.zero;
        bool connected = false;
        // The trail is read as separate pairs (0,1), (2,3) and so on. The segments between pairs
        // are not tested, and the last point of an odd-length trail is ignored.
        for(int i = 0; i < dp.mousetrail.Count/2; i++)
        {
            p11 = (Vector3)dp.mousetrail[i*2];
            p12 = (Vector3)dp.mousetrail[i*2+1];
            
            for(int j = 0; j < parts.Length; j++)
            {
                if(parts[j].gameObject == dp.gameObject){
                    continue;
                }
                          
                // A part already found to connect is not tested again for the remaining segments.
                if(connections.Contains(parts[j])){
                   continue; 
                }
                
                connected = false;
                for(int k = 0; k < parts[j].mousetrail.Count/2 && !connected; k++)
                {
                    p21 = (Vector3)parts[j].mousetrail[k*2];
                    p22 = (Vector3)parts[j].mousetrail[k*2+1];
                    if(LinesIntersect2nd(p11, p12, p21, p22))
                    {
                        connections.Add(parts[j]);
                        connected = true;
                    }
                }
            }
        }
        
        return connections;
    }
    
    private bool LinesIntersect2nd(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
    {
        float A1, A2, B1, B2, C1, C2;
        float m1, m2;
         

         A1 = p2.x - p1.x;
         A2 = p2.y - p1.y;
         B1 = p4.x - p3.x;
         B2 = p4.y - p3.y;
         C1 = p1.x - p3.x;
         C2 = p1.y - p3.y;
        float v1 = Mathf.Sqrt((A1*A1)+(A2*A2));
        
        //Length of vec 2
        float v2 = Mathf.Sqrt((B1*B1)+(B2*B2));
        
        //On Normalization
        m1 = A1*B1 + A2*B2;
        // A cosine of exactly ±1 means parallel lines, which have no single intersection.
        // Zero-length segments give NaN here, and the comparisons below are then false.
        m2 = m1/(v1*v2);
        
        //if the cosine is 1 or -1, the lines are parallel
        if(Mathf.Abs(m2) == 1) {return false;}
        
        float old_ua;
        
        Vector3 ip = new Vector3();
        
        float denom;
        denom = B2*A1 - B1*A2;
        // This solves for the point where the two infinite lines cross, as the parameter along
        // p1→p2.
        old_ua = (B1*C2-B2*C1)/denom;
        ip.x = p1.x + old_ua*A1;
        ip.y = p1.y + old_ua*A2;
        
        A1 = ip.x-p1.x;
        B1 = ip.x-p2.x;
        A2 = ip.y-p1.y;
        B2 = ip.y-p2.y;
        
        float dist_1 = Mathf.Sqrt ((A1*A1)+(A2*A2)) + Mathf.Sqrt ((B1*B1)+(B2*B2));
        
        A1 = ip.x - p3.x;
        B1 = ip.x - p4.x;
        A2 = ip.y - p3.y;
        B2 = ip.y - p4.y;
        
        float dist_2 = Mathf.Sqrt((A1*A1)+(A2*A2)) + Mathf.Sqrt((B1*B1)+(B2*B2));
            
        // The crossing lies on both segments only if its distances to each segment's ends add up
        // to that segment's length. The tolerance is 0.01. For a segment (0,0)-(4,0) and the point
        // (2,0), the distances are 2 + 2 = 4, so it is on the segment; for (5,0) they are 5 + 1 =
        // 6, so it is not.
        if(Mathf.Abs(v1-dist_1) <= 0.01f && Mathf.Abs(v2-dist_2) <= 0.01f)
        {
            return true;
        }
        return false;
    }
               
    public IEnumerator AddRB(GameObject go)
    {
        // Waiting one physics step lets any rigidbody being destroyed on that object go away
        // before a new one is added.
        yield return new WaitForFixedUpdate ();
        if(go != null)                
        {           
            if(!go.rigidbody)
            {
                
                go.AddComponent (typeof(Rigidbody));
                Drawing drawing = (Drawing)go.GetComponent (typeof(Drawing));
                
                
                //Same mass code, make the drawing more light when deleted                 
                float combinedMass = drawing.inkAmount * drawingAttributes.densityScaleFactor * 6;
                
                // A group lighter than 1 is removed instead of being kept as a tiny physical
                // object.
                if(combinedMass < 1)
                {
                    Destroy(go);       
                } 
                else 
                {
                    go.rigidbody.mass = combinedMass;
                    
                    CreateJoint2D(go);                 
                }     
            }                       
        }
    }
    
    void OnDisable()
    {
        StopAllCoroutines();
    }
    
    private void CreateJoint2D(GameObject go)
    {
        // The joint keeps the drawing in its plane. It moves freely in x and y and rotates only
        // about z; z movement and the other rotations are locked.
        ConfigurableJoint cj = (ConfigurableJoint)go.AddComponent(typeof(ConfigurableJoint));
            cj.xMotion = ConfigurableJointMotion.Free;
            cj.yMotion = ConfigurableJointMotion.Free;
            cj.zMotion = ConfigurableJointMotion.Locked;
            
            cj.angularXMotion = ConfigurableJointMotion.Locked;
            cj.angularYMotion = ConfigurableJointMotion.Locked;
            cj.angularZMotion = ConfigurableJointMotion.Free;
            
            cj.axis = new Vector3(0, 0, 0);
            cj.anchor = new Vector3(0, 0, 0);
            // Near-zero projection limits make the joint correct drift as soon as any appears.
            cj.configuredInWorldSpace = true;
            cj.projectionMode = JointProjectionMode.PositionAndRotation;
            cj.projectionAngle = 1e-43f;
            cj.projectionDistance = 1e-43f;
            
            JointDrive jd = new JointDrive();
            jd.mode = JointDriveMode.None;
            
            cj.xDrive = jd;
    }
    
    
    /// <summary>
    /// Checks obstacles around center of pen and not triggers
    /// </summary>
    /// <returns>Returns true if an object which is not trigger is close to the center of pen</returns>
    private bool CheckStartingObstacles()
    {
        // This sphere (0.5) is smaller than the one used while drawing (1), so a stroke can start
        // closer to an obstacle than it may later pass it.
        if(Physics.CheckSphere(penPosition, 0.5f , layerObstacles))
        {
            
            return true;
        }
       
        return false;
    }
    
    /// <summary>
    /// Linecasts in the flight path of the pen, checks for object which is not triggers
    /// </summary>
    /// <returns>Returns true if there is any object which is not triggers in the path of the pen</returns>
    private bool CheckObstacles()
    {
        if(Physics.Linecast(lastPenPosition, penPosition, out obstacleHit, layerObstacles))
        {
            return true;
        }
        
        //Check for collision with given raycast hit - may hit obstacle by this statement
        if(Physics.CheckSphere(penPosition, 1f, layerObstacles))
        {
            
            // The sphere check has no hit surface, so the pen position itself stands in as the hit
            // point that the obstacle branch in Update measures distance to.
            obstacleHit = new RaycastHit();
            obstacleHit.point = penPosition;
            return true;
        }
        
        return false;
    }
    
    
    private Camera FindCamera()
    {
        if(camera)
            return camera;
        else
            return GameObject.Find("Camera").camera;
    }
}
