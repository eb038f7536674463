using UnityEngine;

/** What a cell of a CollapsibleTable shows. */
public enum ERecordFieldCellContentType
{
	ContentType_Text = 0,
	ContentType_Sprite = 1,
}

/** One cell: its content (text, or sprite name) and its background sprite. */
public class FieldCellConfiguration
{
	public ERecordFieldCellContentType Type;
	public string TextKeyOrSpriteName;
	public string BGSpriteName;
	public Vector2 SpriteSize;
}

/** Layout of a CollapsibleTable: RecordsNum rows of FieldsNumOfRecord cells, FieldsConfigurations listed row by row. */
public class CollapsibleTableConfiguration
{
	public int RecordsNum;
	public int FieldsNumOfRecord;
	public int ConstantFieldsNum;	// leading title columns
	public int ConstantRowNum;		// leading header rows
	public float RowHeight;
	public float[] CellWidth;		// per column
	public Vector2 Padding;			// gap between cells (x) and rows (y)
	public FieldCellConfiguration[] FieldsConfigurations;
}
