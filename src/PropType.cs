/// <summary>
/// Prop kinds for level objects: office furniture, devices, decor, and permanent or destroyable
/// structure pieces.
/// </summary>
public enum PropType
{
	Computer,
	Monitor,
	Copier,
	Server,
	Keyboard,
	Mouse,
	Mousemat,
	Table,
	Cubiclewall,
	Officechair,
	PermanentWall,
	PermanentPillar,
	PermanentFloor,
	FireExtinguisher,
	DestroyableWall,
	WoodChair,
	Watercooler,
	FileCabinet,
	Phone,
	LeatherChair,
	Sofa,
	SnookerTable,
	FancyChair,
	FancyTable,
	Plant,
	Shredder,
	BlackComputer,
	BlackMonitor
}
