using UnityEngine;
// Serialized storage for the conveyor values that were used to generate it
public class ConveyorSerializedValues : MonoBehaviour
{
    // The type of conveyor
    public int conveyorType;
    public Material conveyorMaterial;

    // Whether or not the different objects were generated
    public bool applyCasing;
    public bool applyFrame;
    public bool applyJets;

    // The height of the conveyor
    public float height=1;
    // The width of the conveyor
    public float width=0;

    // The scale of the texture on the conveyor
    public float textureScale = 1f;

    // The bottom left corner offset X
    public float bottomLeftCornerOffset_X = 0f;
    // The bottom left corner offset Z
    public float bottomLeftCornerOffset_Z = 0f;
    // The bottom right corner offset X
    public float bottomRightCornerOffset_X = 0f;
    // The bottom right corner offset z
    public float bottomRightCornerOffset_Z = 0f;
    // The top left corner offset X
    public float topLeftCornerOffset_X = 0f;
    // The top left corner offset Z
    public float topLeftCornerOffset_Z = 0f;
    // The top right corner offset X
    public float topRightCornerOffset_X = 0f;
    // The top right corner offset Z
    public float topRightCornerOffset_Z = 0f;

    // The offset to the width uv
    public float uvWidthOffset=0.9f;
    // The adjustment to the offset of the arrow position in the conveyor texture
    public float uvArrowTexterureOffsetValue=0.45f;
    // The value for what the uv Length offset is
    public float uvLengthOffset=-6f;

    /// <summary>
    /// Initializers only apply to newly added components. Values already saved in scenes or prefabs
    /// override them, so changing a default here leaves existing conveyors as they are.
    /// </summary>
    public float speed=1f;
    // The visual scrolling scalar
    public float visualScrollScalar=0.1f;

    // The starting offset for the path
    public float pathStartOffset;
    // The ending offset for the path
    public float pathEndOffset;
}
