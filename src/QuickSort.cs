/*
 * Sorts integers with a recursive quicksort and leaves the caller's data untouched. Each public
 * entry copies the input, then partitions the copy around the first element of each range and
 * recurses on both sides. The list and array versions run the same steps, and isIncrease flips
 * every comparison to give descending order.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickSort : MonoBehaviour {

	// Use this for initialization
	void Awake () {

    }

    /// <summary>
    /// 快速排序
    /// </summary>
    /// <param name="ori_arr"></param>
    /// <param name="isIncrease">true:由小排到大，false:由大排到小</param>
    /// <returns></returns>
    public static List<int> quick_sort_list(List<int> ori_arr,bool isIncrease)
    {
        // The copy keeps ori_arr unchanged, and 1000 is only the starting capacity. A null list
        // throws.
        List<int> arr = new List<int>(1000);
        arr.AddRange(ori_arr);
        int count = arr.Count;
        // Empty input gives right = -1, so the range check below ends at once and an empty list is
        // returned.
        quick_sort_main_list(arr, 0, count - 1, isIncrease);
        return arr;
    }

    static void quick_sort_main_list(List<int> arr, int left, int right, bool isIncrease)
    {
        // This is a Hoare-style partition with arr[left] as the pivot. i moves right to the first
        // value not before the pivot, j moves left to the first value not after it, and
        // out-of-place pairs are swapped. Once the two cross, the pivot is swapped into slot j,
        // which is its final place.
        if (right > left)
        {
            int i = left;
            int j = (right + 1);
            while (true)
            {
                while (true)
                {
                    // i stops at the last index of the whole list, so the scan never reads past
                    // the end.
                    if (i + 1 >= arr.Count)
                    {
                        break;
                    }
                    if (isIncrease)
                    {
                        // Values equal to the pivot stop both scans, so duplicates get spread to
                        // both sides.
                        if (arr[++i] < arr[left])
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (arr[++i] > arr[left])
                        {
                            continue;
                        }
                    }
                    break;
                }

                while (true)
                {
                    // j stops at index 0, so the decrement never reads index -1.
                    if (j - 1 <= -1)//segment fault
                    {
                        break;
                    }
                    if (isIncrease)
                    {
                        if (arr[--j] > arr[left])
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (arr[--j] < arr[left])
                        {
                            continue;
                        }
                    }
                    break;
                }


                if (i >= j)
                {
                    break;
                }
                int tmp = arr[i];
                arr[i] = arr[j];
                arr[j] = tmp;
            }
            // Ascending example on [3,1,2]: i runs to 2, and j stops at 2 because 2 is not above
            // 3. They meet, so this swap gives [2,1,3], and recursing on [2,1] yields [1,2,3].
            int tmp2 = arr[left];
            arr[left] = arr[j];
            arr[j] = tmp2;
            quick_sort_main_list(arr, left, j - 1, isIncrease);
            quick_sort_main_list(arr, j + 1, right, isIncrease);
        }
    }
    /// <summary>
    /// 快速排序
    /// </summary>
    /// <param name="ori_arr"></param>
    /// <param name="isIncrease">true:由小排到大，false:由大排到小</param>
    /// <returns></returns>
    public static int[] quick_sort(int[] ori_arr, bool isIncrease)
    {
        // Clone gives a separate int array, so sorting never touches ori_arr. A null array throws.
        int[] arr = (int[])ori_arr.Clone();
        int count = arr.Length;
        quick_sort_main(arr, 0, count - 1, isIncrease);
        return arr;
    }

    /// <summary>
    /// Same partition as quick_sort_main_list, applied to an array.
    /// </summary>
    static void quick_sort_main(int[] arr, int left, int right, bool isIncrease)
    {
        if (right > left)
        {
            int i = left;
            int j = (right + 1);
            while (true)
            {
                while (true)
                {
                    if (i + 1 >= arr.Length)
                    {
                        break;
                    }
                    if (isIncrease)
                    {
                        if (arr[++i] < arr[left])
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (arr[++i] > arr[left])
                        {
                            continue;
                        }
                    }
                    break;
                }

                while (true)
                {
                    if (j - 1 <= -1)//segment fault
                    {
                        break;
                    }
                    if (isIncrease)
                    {
                        if (arr[--j] > arr[left])
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (arr[--j] < arr[left])
                        {
                            continue;
                        }
                    }
                    break;
                }

                if (i >= j)
                {
                    break;
                }
                int tmp = arr[i];
                arr[i] = arr[j];
                arr[j] = tmp;
            }
            int tmp2 = arr[left];
            arr[left] = arr[j];
            arr[j] = tmp2;
            quick_sort_main(arr, left, j - 1, isIncrease);
            quick_sort_main(arr, j + 1, right, isIncrease);
        }
    }

}
