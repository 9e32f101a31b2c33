/*
 * A twig-spawning factory whose public tunables control the shaking before a twig falls and the
 * fall itself. SetDefaults copies the current values into the D-prefixed fields and
 * AdditionalReset copies them back, so values changed at runtime return to that snapshot on reset.
 */
using UnityEngine;

public class TwigFactory : Factory
{
    protected GameObject leaf;
    
    public bool telegraph;
    public bool fall;
    public float TwigRotationBuffer = 2;
    public float RotationSpeedAfterFalling = 10;
    public float FallingSpeed = 1;
    public float TelegraphAboutToFallTime = 1;
    public float TelegraphShakeSpeed = 50;
    public float TelegraphShakeIntensity = 10;
    
    //Store defaults
    private float DtwigRotationBuffer;            
    private float DrotateSpeed;               
    private float DfallSpeed;                 
    private float DtelegraphDistance;         
    private float DtelegraphSpeed;            
    private float DtelegraphIntensity;        

    void Awake()
    {
        // Leaf comes from LevelController's public field, which its Awake never assigns, so it
        // must be set in the scene. Find needs an active object named Level Controller.
        LevelController levController = GameObject.Find("Level Controller").GetComponent<LevelController>();
        leaf = levController.leaf;

        WakeUp();
    }

    /// <summary>
    /// Called before any SetDefaults, this sets all six values to 0, because the backing fields
    /// start at 0.
    /// </summary>
    public override void AdditionalReset()
    {
        TwigRotationBuffer = DtwigRotationBuffer;                    //Default Rotation Buffer
        RotationSpeedAfterFalling = DrotateSpeed;                    //Default Rotation Speed
        FallingSpeed = DfallSpeed;                                   //Default Falling Speed
        TelegraphAboutToFallTime = DtelegraphDistance;               //Default Telegraph Distance
        TelegraphShakeIntensity = DtelegraphIntensity;               //Default Telegraph Intensity
        TelegraphShakeSpeed = DtelegraphSpeed;                       //Default Telegraph Speed
    }

    public override void SetDefaults()
    {
        DtwigRotationBuffer = TwigRotationBuffer;
        DrotateSpeed = RotationSpeedAfterFalling;
        DfallSpeed = FallingSpeed;
        DtelegraphDistance = TelegraphAboutToFallTime;
        DtelegraphIntensity = TelegraphShakeIntensity;
        DtelegraphSpeed = TelegraphShakeSpeed;
    }
}
