/*
 * Runs a rotation puzzle over a grid of circuit pieces. On Awake it measures the grid, copies each
 * piece's type into a type grid, sets up to two random cells to a non-zero quarter-turn state, and
 * turns each piece's object once to match. DoEvent advances one cell's state by a quarter turn
 * and, when every cell is solved, broadcasts its event and disables all child
 * ContinuousRotationToEvent components. A cell counts as solved at state 0, or at state 2 if its
 * piece is CURVED. All of this is skipped when there are no rows or the shortest row is empty.
 */
using UnityEngine;
using System;
using SS;

public enum CircuitType
{
    CURVED, LINE
}

[Serializable]
public class CircuitRow
{
    public CircuitUnit[] circuitUnits;
}

[Serializable]
public class CircuitUnit : MonoBehaviour
{
    public GameObject circuitObj;
    public CircuitType circuitType = CircuitType.CURVED;
}

public class CircuitBoard : MonoBehaviour
{
    public CircuitRow[] board;
    public Vector3 rotationCoefficient = Vector3.up;
    public EventArray doEvent;

    private int rowSize;
    private int colSize;
    private bool isInit;
    private int[,] stateBoard;
    private CircuitType[,] typeBoard;

    void Awake() {
        EnsureRowAndColSize();
        InitStateAndTypeBoard();
        ShuffleStateBoard();
        RotateObjectInTermsOfStateBoard();
    }

    public void DoEvent(int row, int col) {
        if (!isInit) {
            return;
        }

        if (row < 0 || col < 0 || row >= rowSize || col >= colSize) {
            return;
        }
        // State counts quarter turns in 0..3 and wraps from 3 to 0, so four calls on the same cell
        // return it to where it started.
        stateBoard[row, col] = stateBoard[row, col] == 3 ? 0 : stateBoard[row, col] + 1;
        //Match Success
        if (CheckAnswerCorrect()) {
            doEvent.Broadcast(this);
            // Disabling these children stops their per-frame rotation once the puzzle is solved.
            HardCodeToFixContinuousRotationRotation();
        }
    }

    void HardCodeToFixContinuousRotationRotation() {
        ContinuousRotationToEvent[] childs = GetComponentsInChildren<ContinuousRotationToEvent>();
        foreach (var child in childs) {
            child.enabled = false;
        }
    }

    /// <summary>
    /// colSize becomes the shortest row's length, so units past it in longer rows are ignored; for
    /// example, rows of 3, 2 and 4 units give a 3x2 grid.
    /// </summary>
    void EnsureRowAndColSize() {
        rowSize = board.Length;
        for (int i = 0; i < rowSize; ++i) {
            CircuitRow circuitRow = board[i];
            if (i == 0 || circuitRow.circuitUnits.Length < colSize) {
                colSize = circuitRow.circuitUnits.Length;
            }
        }
        if (rowSize != 0 && colSize != 0) {
            isInit = true;
        }
    }

    void InitStateAndTypeBoard() {
        if (!isInit) {
            return;
        }
        stateBoard = new int[rowSize, colSize];
        typeBoard = new CircuitType[rowSize, colSize];
        for (int i = 0; i < rowSize; ++i) {
            CircuitRow circuitRow = board[i];
            for (int j = 0; j < colSize; ++j) {
                typeBoard[i, j] = circuitRow.circuitUnits[j].circuitType;
            }
        }
    }

    void ShuffleStateBoard() {
        if (!isInit) {
            return;
        }
        //因为有左右两边会相乘，所以不能出现2的值，要变成3
        int rowValue1 = UnityEngine.Random.Range(0, rowSize);
        int colValue1 = UnityEngine.Random.Range(0, colSize);
        // The two picks can land on the same cell, in which case the second overwrites the first.
        // Because values are only 1 or 3, never 2, a shuffled CURVED cell never starts out already
        // solved.
        stateBoard[rowValue1, colValue1] = UnityEngine.Random.Range(1, 3);
        if (stateBoard[rowValue1, colValue1] == 2)
        {
            stateBoard[rowValue1, colValue1] = 3;
        }

        int rowValue2 = UnityEngine.Random.Range(0, rowSize);
        int colValue2 = UnityEngine.Random.Range(0, colSize);
        stateBoard[rowValue2, colValue2] = UnityEngine.Random.Range(1, 3);
        if (stateBoard[rowValue2, colValue2] == 2)
        {
            stateBoard[rowValue2, colValue2] = 3;
        }
    }

    void RotateObjectInTermsOfStateBoard () {
        if (!isInit) {
            return;
        }
        for (int i = 0; i < rowSize; ++i) {
            CircuitRow circuitRow = board[i];
            for (int j = 0; j < colSize; ++j) {
                GameObject rotator = circuitRow.circuitUnits[j].circuitObj;
                if (rotator == null) {
                    continue;
                }
                // Each unit is turned once by 90 degrees times its state along
                // rotationCoefficient's components; with the default up axis, state 3 gives 270
                // degrees about y.
                rotator.transform.Rotate(rotationCoefficient.x * 90f * stateBoard[i, j], rotationCoefficient.y * 90f * stateBoard[i, j], rotationCoefficient.z * 90f * stateBoard[i, j]);
            }
        }
    }

    bool CheckAnswerCorrect() {
        for (int i = 0; i < rowSize; ++i) {
            for (int j = 0; j < colSize; ++j) {
                // A CURVED piece turned by half counts as solved, while any other non-zero state
                // fails the whole check at once.
                if (typeBoard[i, j] == CircuitType.CURVED && stateBoard[i, j] == 2) {
                    continue;
                }
                else if (stateBoard[i, j] != 0) {
                    return false;
                }
            }
        }
        return true;
    }
}
