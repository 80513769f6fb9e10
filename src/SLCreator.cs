/*
 * Builds a random layout for a board whose tile numbering snakes back and forth. The constructor
 * records every tile's x/y position and two free-tile lists; each Create call then places snakes,
 * ladders or single-tile specials of one kind. Snakes and ladders draw their start from freeTiles1
 * and specials from freeTiles2, and a tile that gets used is removed from both lists so later
 * calls avoid it. Snake and ladder segments are kept in SnakeAndLadder so that a new one can be
 * rejected if it crosses an earlier one. Callers read the results from the public lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class SLCreator {

	private int nTileX;
	private int nTileY;
	private int nTile;
	public int[] leftBorderTiles;
	public int[] rightBorderTiles;

	public List<Line> SnakeAndLadder;

	/// <summary>
	/// Each entry is a 1x4 array: start tile, end tile, height in rows, end shift.
	/// </summary>
	public List<int[,]> Ladders;
	public List<int[,]> Snakes;

	public List<int> extraTurnTileID;
	public List<int> moveBackwardTileID;
	public List<int> swapTileID;
	public List<int> questionTileID;
	public List<int> actionTileID;

	private List<int> freeTiles1;
	private List<int> freeTiles2;
	private float[] tileXCoord;
	private float[] tileYCoord;

	public SLCreator(int ntx, int nty, float spaceX, float spaceY){
		nTileX = ntx;
		nTileY = nty;
		nTile = ntx * nty;
		tileXCoord = new float[nTile];
		tileYCoord = new float[nTile];
		int id = 0;
		int newIndex = 0;
		// Tile IDs snake across the board: even rows run left to right and odd rows right to left.
		// With ntx = 10, row 1 position j = 0 gets ID 2*10-0-1 = 19 and j = 9 gets ID 10, so tile
		// 19 sits at x = 0.
		for(int i=0; i<nty; i++){
			for(int j=0; j<ntx; j++){
				float px = j * spaceX;
				float py = i * spaceY;
				if (i % 2 == 0) {
					newIndex = id;
				} else {
					newIndex = (i+1) * ntx - j-1;
				}
				tileXCoord [newIndex] = px;
				tileYCoord [newIndex] = py;
				id++;

			}

		}
			
		// Both lists start with every tile. freeTiles1 feeds snake and ladder starts and ends;
		// freeTiles2 feeds single-tile objects.
		freeTiles1 = new List<int> ();
		freeTiles2 = new List<int> ();

		for (int i = 0; i < nTile; i++) {
			freeTiles1.Add (i);
			freeTiles2.Add (i);
		}
			

		// With 10 columns, row 0 has left edge 0 and right edge 9, while row 1 has left edge 19
		// and right edge 10, because odd rows are numbered right to left.
		leftBorderTiles = new int[nTileY];
		rightBorderTiles = new int[nTileY];
		for (int i=0; i < nTileY; i++) {
			if (i % 2 == 0) {
				leftBorderTiles [i] = i * nTileX;
				rightBorderTiles [i] = (i + 1) * nTileX - 1;
			} else {
				leftBorderTiles [i] = (i + 1) * nTileX - 1;
				rightBorderTiles [i] = i * nTileX;
			}
		}

		Ladders = new List<int[,]> ();
		Snakes = new List<int[,]> ();
		SnakeAndLadder = new List<Line> ();
		extraTurnTileID = new List<int> ();
		moveBackwardTileID = new List<int> ();
		swapTileID = new List<int> ();
		questionTileID = new List<int> ();
		actionTileID = new List<int> ();

	}
		
	/// <summary>
	/// Tries to place num objects of kind sorl ("snake", "ladder", "extraturn", "movebackward",
	/// "swap", "question" or "action"). The random row is drawn from 1 to height, and height is
	/// also the row span for snakes and ladders. Attempts share one budget of five times the tile
	/// count, spent by both the outer and inner loops, so fewer than num may be placed. Any other
	/// sorl value places nothing.
	/// </summary>
	public void Create(string sorl, int height, int num){
		int num_obj = 0;
		int index = 0;
		int maxLoops = nTile * 5;
		int loopCount = 0;

		if (num > 0) {
			while (num_obj < num && loopCount < maxLoops) {
				loopCount++;
				int tID = 0;
				if (sorl == "snake" || sorl == "ladder") {
					// Tile id 0 doubles as "not found", so the start tile is never picked; this
					// loop spins until a free tile is hit or the maxLoops guard is used up.
					while (tID == 0 && loopCount++ < maxLoops) {
						//generate a random tileID
						int rndRowIndex = Random.Range (1, height + 1);
						int rndColIndex = Random.Range (1, GameSettings.nTileX + 1);
						int rndTileID = TileObjectMethod.GetTileIDFromRC (GameSettings.nTileX, rndRowIndex, rndColIndex);
						//generate new snake/ladder bottom point from free tile list
						int ii = freeTiles1.IndexOf (rndTileID);
						if (ii != -1) {
							index = ii;
							tID = freeTiles1 [ii];
						}
					}
				} else {
					while (tID == 0 && loopCount++ < maxLoops) {
						//generate a random tileID
						int rndRowIndex2 = Random.Range (1, height + 1);
						int rndColIndex2 = Random.Range (1, GameSettings.nTileX + 1);
						int rndTileID2 = TileObjectMethod.GetTileIDFromRC (GameSettings.nTileX, rndRowIndex2, rndColIndex2);
						//pick the tile from free tile list
						int ii2 = freeTiles2.IndexOf (rndTileID2);
						if (ii2 != -1) {
							index = ii2;
							tID = freeTiles2 [ii2];
						}
					}
				}

				// The 1-based row of the start; tID / nTileX is already integer division. For
				// example, nTileX 10 and tID 13 give row 2.
				int row_idx = (int)Mathf.Floor (tID / nTileX) + 1;

				// A failed search leaves tID at 0, which fails every test here, so that attempt
				// places nothing. A ladder start must be above ID nTileX and low enough that tID +
				// height*nTileX stays on the board. A snake start needs height rows below it and
				// must not be the last tile. Other kinds avoid the first and last tile, and
				// movebackward also avoids the whole first row.
				if ((sorl == "ladder" && tID > nTileX && tID < nTile - height * nTileX) ||
				    (sorl == "snake" && tID > height * nTileX - 1 && tID < nTile - 1) ||
				    (sorl == "extraturn" && tID != 0 && tID != (nTile - 1)) ||
				    (sorl == "movebackward" && tID > nTileX - 1 && tID != (nTile - 1)) ||
				    (sorl == "swap" && tID != 0 && tID != (nTile - 1))||
				    (sorl == "question" && tID != 0 && tID != (nTile - 1))||
				    (sorl == "action" && tID != 0 && tID != (nTile - 1))) {
					
					int endID = 0;
					int endRow = 0;

					List<int> offsetList = new List<int> ();
					bool noFreeEnd = false;

					if (sorl == "ladder" || sorl == "snake") {
						//snake and ladder
						//generate new snake/ladder top point
						if (sorl == "ladder") {
							// An even height keeps the row direction, so straight up is +
							// height*nTileX. For an odd height the start is mirrored within its
							// row onto the row above, then moved up height-1 more rows. For
							// example, nTileX 10, tID 13 and height 1 give 13 + (2*(20-13)-1) =
							// 26, which sits in the same screen column 6 as tile 13.
							if (height % 2 == 0) {
								//first up then left
								endID = tID + height * nTileX;
							} else {
								//first up then right
								endID = tID + (2 * (row_idx * nTileX - tID) - 1) + (height - 1) * nTileX;
							}
						} else if (sorl == "snake") {
							// This mirrors the ladder case: nTileX 10, tID 26 and height 1 give 26
							// - (2*(26-20)+1) = 13, directly below.
							if (height % 2 == 0) {
								//first down then right
								endID = tID - height * nTileX;
							} else {
								//first down then left
								endID = tID - (2 * (tID - (row_idx - 1) * nTileX) + 1) - (height - 1) * nTileX;
							}
						}
						// endRow is the 1-based row of the end tile; its parity decides which
						// neighbour is left or right on screen.
						endRow = (int)Mathf.Floor (endID / nTileX) + 1;
						//check off set left, mid, right
						bool mid = freeTiles1.Contains (endID);
						// mid, left and right tell whether the end tile and its two ID neighbours
						// are still free for snakes and ladders.
						bool left = freeTiles1.Contains (endID - 1);
						bool right = freeTiles1.Contains (endID + 1);

						//check if snake head on left border
						int isOnLeft = System.Array.IndexOf (leftBorderTiles, tID);
						// The end shares the start's screen column, so a start on a border allows
						// only the inward neighbour. In odd 1-based rows IDs rise to the right, so
						// +1 is inward from the left edge; in even rows they rise to the left, so
						// -1 is. Every branch also keeps tile 0 and the last tile from being an
						// end, and with no usable choice noFreeEnd skips this attempt.
						if (isOnLeft != -1) {
							//on left
							//tail on odd row
							if (endRow % 2 == 1) {
								if (mid && right && endID != 0 && endID != (nTile - 1) && ((endID + 1) != 0 && (endID + 1) != (nTile - 1))) {
									offsetList.Add (0);
									offsetList.Add (1);
								} else if (mid && endID != 0 && endID != (nTile - 1)) {
									offsetList.Add (0);
								} else if (right && (endID + 1) != 0 && (endID + 1) != (nTile - 1)) {
									offsetList.Add (1);
								} else {
									noFreeEnd = true;
								}
							} else { //tail on even row
								if (mid && left && endID != 0 && endID != (nTile - 1) && ((endID - 1) != 0 && (endID - 1) != (nTile - 1))) {
									offsetList.Add (-1);
									offsetList.Add (0);
								} else if (mid && endID != 0 && endID != (nTile - 1)) {
									offsetList.Add (0);
								} else if (left && (endID - 1) != 0 && (endID - 1) != (nTile - 1)) {
									offsetList.Add (-1);
								} else {
									noFreeEnd = true;
								}
							}


						} else {
							// The same rules, mirrored for the right edge: the inward neighbour is
							// -1 in odd rows and +1 in even rows.
							int isOnRight = System.Array.IndexOf (rightBorderTiles, tID);
							if (isOnRight != -1) {
								//on right
								//tail on odd row
								if (endRow % 2 == 1) {
									if (mid && left && endID != 0 && endID != (nTile - 1) && ((endID - 1) != 0 && (endID - 1) != (nTile - 1))) {
										offsetList.Add (0);
										offsetList.Add (-1);
									} else if (mid && endID != 0 && endID != (nTile - 1)) {
										offsetList.Add (0);
									} else if (left && (endID - 1) != 0 && (endID - 1) != (nTile - 1)) {
										offsetList.Add (-1);
									} else {
										noFreeEnd = true;
									}
								} else { //tail on even row
									if (mid && right && endID != 0 && endID != (nTile - 1) && ((endID + 1) != 0 && (endID + 1) != (nTile - 1))) {
										offsetList.Add (1);
										offsetList.Add (0);
									} else if (mid && endID != 0 && endID != (nTile - 1)) {
										offsetList.Add (0);
									} else if (right && (endID + 1) != 0 && (endID + 1) != (nTile - 1)) {
										offsetList.Add (1);
									} else {
										noFreeEnd = true;
									}
								}

							} else {
								//on baord
								if (mid && left && right && endID != 0 && endID != (nTile - 1) &&
								    ((endID - 1) != 0 && (endID - 1) != (nTile - 1)) && ((endID + 1) != 0 && (endID + 1) != (nTile - 1))) {
									// Away from the borders, the offsets offered depend on which
									// of -1, 0 and +1 are free and are neither tile 0 nor the last
									// tile.
									offsetList.Add (-1);
									offsetList.Add (0);
									offsetList.Add (1);
								} else if (!mid && left && right  && (endID - 1) != 0 && (endID - 1) != (nTile - 1) && ((endID + 1) != 0 && (endID + 1) != (nTile - 1))) {
									offsetList.Add (-1);
									offsetList.Add (1);
								} else if (mid && !left && right && endID != 0 && endID != (nTile - 1) && ((endID + 1) != 0 && (endID + 1) != (nTile - 1))) {
									offsetList.Add (0);
									offsetList.Add (1);
								} else if (mid && left && !right  && (endID - 1) != 0 && (endID - 1) != (nTile - 1) && (endID != 0 && endID != (nTile - 1))) {
									offsetList.Add (-1);
									offsetList.Add (0);
								} else if (mid && !left && !right && endID != 0 && endID != (nTile - 1)) {
									offsetList.Add (0);
								} else if (!mid && left && !right  && (endID - 1) != 0 && (endID - 1) != (nTile - 1)) {
									offsetList.Add (-1);
								} else if (!mid && !left && right  && (endID + 1) != 0 && (endID + 1) != (nTile - 1)) {
									offsetList.Add (1);
								} else {
									noFreeEnd = true;
								}
							}

						}
					}

					if (!noFreeEnd) {
						bool newObj = true;
						int[,] info = new int[1,4];
						int endShift = 0;
						int offsetIdx = 0;
						// This is only replaced and used for snakes and ladders.
						Line tempLine = new Line (new Point ( 0f, 0f ), new Point ( 1f, 0f ));
						if (sorl == "snake" || sorl == "ladder") {

							newObj = false;
							bool crosses = true;
							List<int> tempOffsetList = new List<int> (offsetList);
							int shiftedEndID = -1;
							int rndIndex = 0;
							// Random offsets are tried one at a time. An offset whose segment
							// crosses a stored snake or ladder segment is dropped from the copy,
							// and if all are dropped this attempt places nothing.
							while (crosses && tempOffsetList.Count > 0) {
								//get a random number 
								rndIndex = Random.Range (0, tempOffsetList.Count);
								shiftedEndID = endID + tempOffsetList [rndIndex];
								//check if the new line intersects with existing lines
								Point p1 = new Point (tileXCoord[tID], tileYCoord[tID]);
								Point p2 = new Point (tileXCoord[shiftedEndID], tileYCoord[shiftedEndID]);
								tempLine = new Line (p1, p2);
								crosses = false;
								if (SnakeAndLadder.Count > 0) {
									foreach (Line line in SnakeAndLadder) {
										if (line.isSegmentIntersecting(tempLine)) {
											crosses = true;
											tempOffsetList.RemoveAt (rndIndex);
											break;
										}
									}
								}

							}

							if (!crosses) {
								newObj = true;
								// tempOffsetList is a shrinking copy, so the chosen offset is
								// looked up again to get its position in offsetList.
								offsetIdx = offsetList.IndexOf (tempOffsetList [rndIndex]);
								info [0, 0] = tID;
								info [0, 1] = shiftedEndID;
								info [0, 2] = height;
								info [0, 3] = 0;
							}

						}



						if (newObj) {

							if (sorl == "snake" || sorl == "ladder") {
								// index is a position in the list the start was drawn from, so the
								// tile is first removed from the other list by value, while that
								// position still names it. Reversing the order would read a
								// different tile.
								int idx2 = freeTiles2.IndexOf (freeTiles1 [index]);
								if(idx2 != -1){
									freeTiles2.RemoveAt (idx2);
								}
								freeTiles1.RemoveAt (index);
							} else {
								int idx1 = freeTiles1.IndexOf (freeTiles2 [index]);
								if(idx1 != -1){
									freeTiles1.RemoveAt (idx1);
								}
								freeTiles2.RemoveAt (index);
							}


							if (sorl == "snake" || sorl == "ladder") {
								//add new ladder, add new ladder length offset, tail tile remove from freetile and add to gridarray
								freeTiles2.Remove (info [0, 1]);

								// endShift records which way the end shifted on screen; left
								// or right flips with the end row's parity.
								if (offsetList [offsetIdx] == -1) {
									//left tile
									if (sorl == "ladder") {
										//ladder
										if (endRow % 2 == 1) {
											//-1
											endShift = -1;
										} else {
											//1
											endShift = 1;
										}
									} else if (sorl == "snake") {
										//snake
										if (endRow % 2 == 1) {
											//1
											endShift = 1;
										} else {
											//-1
											endShift = -1;
										}
									}

									//remove
									int endIdx = freeTiles1.IndexOf (endID - 1);
									info [0, 3] = endShift;

									freeTiles1.RemoveAt (endIdx);
								} else if (offsetList [offsetIdx] == 0) {
									//mid
									endShift = 0;
									int endIdx = freeTiles1.IndexOf (endID);

									info [0, 3] = endShift;

									freeTiles1.RemoveAt (endIdx);
								} else if (offsetList [offsetIdx] == 1) {
									//right tile
									if (sorl == "ladder") {
										//ladder
										if (endRow % 2 == 1) {
											//add 1
											endShift = 1;
										} else {
											//add -1
											endShift = -1;
										}
									} else if (sorl == "snake") {
										//snake
										if (endRow % 2 == 1) {
											//-1
											endShift = -1;
										} else {
											//1
											endShift = 1;
										}
									}


									//remove
									int endIdx = freeTiles1.IndexOf (endID + 1);
									info [0, 3] = endShift;

									freeTiles1.RemoveAt (endIdx);
								}
								if (sorl == "ladder") {
									Ladders.Add (info);
								} else if (sorl == "snake") {
									Snakes.Add (info);
								}


								// Stored so that later snakes and ladders are tested against this
								// segment.
								SnakeAndLadder.Add (tempLine);



							} else if (sorl == "extraturn") {
								extraTurnTileID.Add (tID);
							} else if (sorl == "movebackward") {
								moveBackwardTileID.Add (tID);
							} else if (sorl == "swap") {
								swapTileID.Add (tID);
							} else if (sorl == "question") {
								questionTileID.Add (tID);
							} else if (sorl == "action") {
								actionTileID.Add (tID);
							}

							// Only successful placements count toward num.
							num_obj++;
						}


					}

				}

			}

		}

	}

}
