/*
 * Carousel item that also carries a stage ID, read as NextStageID.
 */
using UnityEngine;

public class FolderCarouselItem : CarouselItem {
	public eCarouselStageID nextStageID;

	public eCarouselStageID NextStageID {
		get {
			return nextStageID;
		}
	}
}
