/*
 * Gathers the scene's object pools behind one static reference set in Awake. Spawning code reaches
 * a pool through CurrentObjectPool and a read-only property instead of keeping its own references.
 * Each property returns the pool assigned to its matching field in the Inspector, and the class
 * has no other logic. Code that runs before this Awake, or when no instance is loaded, sees
 * CurrentObjectPool as null. A later instance that wakes replaces the earlier one.
 */
using UnityEngine;

public class ObjectPools : MonoBehaviour
{
    /// <summary>
    /// This is assigned in Awake and never cleared in this class, so it keeps pointing at the last
    /// instance that woke.
    /// </summary>
    public static ObjectPools CurrentObjectPool;
    /// <summary>
    /// Every field below is set in the Inspector. If one is left unassigned, its property returns
    /// null, and a caller that then calls GetPooledObject on it throws a NullReferenceException.
    /// </summary>
    [SerializeField] private ObjectPoolerScript walkingCitizenPool;
    [SerializeField] private ObjectPoolerScript deliveryCitizenPool;
    [SerializeField] private ObjectPoolerScript destinationBoxLeft;
    [SerializeField] private ObjectPoolerScript destinationBoxRight;
    [SerializeField] private ObjectPoolerScript scooterPool;
    [SerializeField] private ObjectPoolerScript ridingCitizenPool;
    [SerializeField] private ObjectPoolerScript passengerCitizenPool;
    [SerializeField] private ObjectPoolerScript energyPool;
    [SerializeField] private ObjectPoolerScript buildingMainPool;
    [SerializeField] private ObjectPoolerScript buildingStoryPool;
    [SerializeField] private ObjectPoolerScript buildingRoofPool;
    [SerializeField] private ObjectPoolerScript streetLightPool;
    [SerializeField] private ObjectPoolerScript sideWalkPool;
    [SerializeField] private ObjectPoolerScript foodStandPool;
    [SerializeField] private ObjectPoolerScript treePool;
    [SerializeField] private ObjectPoolerScript busStopPool;
    [SerializeField] private ObjectPoolerScript planterPool;
    [SerializeField] private ObjectPoolerScript fencePool;
    [SerializeField] private ObjectPoolerScript audioSourcePool;
    /// <summary>
    /// CrazyCyclist draws from this pool each time it passes a heart distance mark, and skips
    /// placement when the pool returns null.
    /// </summary>
    [SerializeField] private ObjectPoolerScript heartPool;

    public ObjectPoolerScript WalkingCitizenPool
    {
        get { return walkingCitizenPool; }
    }

    public ObjectPoolerScript DeliveryCitizenPool
    {
        get { return deliveryCitizenPool; }
    }

    public ObjectPoolerScript DestinationBoxLeft
    {
        get { return destinationBoxLeft; }
    }

    public ObjectPoolerScript DestinationBoxRight
    {
        get { return destinationBoxRight; }
    }

    public ObjectPoolerScript ScooterPool
    {
        get { return scooterPool; }
    }

    public ObjectPoolerScript RidingCitizenPool
    {
        get { return ridingCitizenPool; }
    }

    public ObjectPoolerScript PassengerCitizenPool
    {
        get { return passengerCitizenPool; }
    }

    public ObjectPoolerScript EnergyPool
    {
        get { return energyPool; }
    }

    public ObjectPoolerScript BuildingMainPool
    {
        get { return buildingMainPool; }
    }

    public ObjectPoolerScript BuildingStoryPool
    {
        get { return buildingStoryPool; }
    }

    public ObjectPoolerScript BuildingRoofPool
    {
        get { return buildingRoofPool; }
    }

    public ObjectPoolerScript StreetLightPool
    {
        get { return streetLightPool; }
    }

    public ObjectPoolerScript SideWalkPool
    {
        get { return sideWalkPool; }
    }

    public ObjectPoolerScript FoodStandPool
    {
        get { return foodStandPool; }
    }

    public ObjectPoolerScript TreePool
    {
        get { return treePool; }
    }

    public ObjectPoolerScript BusStopPool
    {
        get { return busStopPool; }
    }

    public ObjectPoolerScript PlanterPool
    {
        get { return planterPool; }
    }

    public ObjectPoolerScript FencePool
    {
        get { return fencePool; }
    }

    public ObjectPoolerScript AudioSourcePool
    {
        get { return audioSourcePool; }
    }

    public ObjectPoolerScript HeartPool
    {
        get { return heartPool; }
    }

    /// <summary>
    /// Because the static reference is set in Awake, other components can use it from Start onward.
    /// A read from another component's Awake depends on the script execution order.
    /// </summary>
    private void Awake()
    {
        CurrentObjectPool = this;
    }

}
