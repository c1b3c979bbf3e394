/*
 * Reuses the P014 scene logic unchanged, reporting page P016 instead.
 */
using UnityEngine;


public class P016Scene : P014Scene {

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P016;
    }
}
