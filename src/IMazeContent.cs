/** A maze screen (entrance or room) that MazeModuleView fills with its server data. */
public interface IMazeContent
{
	void SetContent(BaseVO vo);
}
