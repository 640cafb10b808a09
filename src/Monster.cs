/// <summary>
/// Plain record with public setters and no parsing logic of its own.
/// </summary>
class Monster
{
    public int id { get; set; }
    public int posId { get; set; }
    public int side { get; set; }
    public int featureId { get; set; }
    public int propId { get; set; }
    public int speed { get; set; }
    public int aiGroupID { get; set; }
}
